/*
 * Assigns each kind of game object, from hazards and pickups to the camera, HUD elements, paths
 * and managers, its own value in an enum nested in IDs.
 */
using Microsoft.Xna.Framework;

//Project: DevilMonkey
//File: IDs.cs
//Contains definition for the IDs class.

namespace Engine
{    
    /// <summary>
    /// The IDs class is a class that defines each game entity class using specific enumerable's.
    /// </summary>
    public class IDs
    {
        /// <summary>
        /// No value is given explicitly, so CRAB is 0 and each later entry is one more than the one
        /// before it. Inserting or reordering entries shifts the number of every entry after that
        /// point, which changes any such value kept as an integer.
        /// </summary>
        public enum ID
        {
            CRAB,
            URCHIN,
            BUZZ_SAW,
            SPINNER,
            BURR_CLOUD,
            ORBIT_BALL,
            SPRING,
            STARRIDE_PICKUP,
            SIGN_POST,
            ZONE,
            FINISH_LINE,
            CHECKPOINT,
            TIME_PELLET,
            LIFE_TOKEN,
            HAT_PICKUP,
            SPARKLE_ZONE,
            SPIKE_BALL,
            STAR_RIDE,
            STARRIDE_RETURN_POINT,
            MARKER,
            ZONE_POINT,
            LEVEL,
            SCREEN_OVERLAY,
            AVATAR,
            HAT,
            GRABBER,            
            MESH2D,
            TRANSITION,
            HUD_ELEMENT,
            CAMERA,
            BACKGROUNDS,
            PATH,
            PARTICLE,
            CONTROL_POINT,
            ALARM,
            SPLASH,
            IMGFONT,
            PICSTAMP,
            KIDS,
            HITSPHERE,
            POST_PROC,
            WINDOW,
            CURSOR,
            INITIALIZER,
            TRAIL,
            STORAGE_MANAGER,
            WORLD_SCREEN_GIMBAL,
            BOOST_SMOKE,
            WORLD_BEAT_EVENT,
            GAME_BEAT_EVENT,
            OVERWORLD_CLOUD,
            ORBIT_GEAR_DUMMY,
            MECHA_URCHIN_DUMMY,
            NAVIGATION_DISPLAY,
            SCRIPT,
            END_CAP,
            ORBIT_GEAR_END_CAP
        }
    }
}
