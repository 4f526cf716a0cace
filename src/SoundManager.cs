/*
 * Loads, plays and controls the game's sound effects and music, reached through the shared Inst
 * object. Assets come in four groups, each loaded through its own ContentManager and guarded by
 * its own loaded flag. Every loaded SFX is added to the static soundList and every Music.WAV to
 * musicList, so the all-sounds and all-music methods reach whatever is loaded at the time. The
 * ContentManager fields must be assigned before any load or Final, since nothing here creates
 * them, and a group's fields are null until its load method runs. Fades are not computed here:
 * sounds and music with a fade set are handed once to a mixer built on BaseObject.gameLoop.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;

namespace Engine
{
   /// <summary>
   /// The shared object is Inst, but soundList and musicList are static and so are shared by any
   /// object of this class.
   /// </summary>
   public sealed class SoundManager
   {
       /// <summary>
       /// Length of the timePellets array; loadWorldIndependentGameplay fills only index 0, so
       /// raising this needs more loads there.
       /// </summary>
       public const int NUM_TIMEPELLETS = 1;

      /// <summary>
      /// A load runs only while its flag is false and an unload only while it is true, so repeated
      /// load or unload calls for a group change nothing.
      /// </summary>
      bool bLoadedUsedEverywhere = false;
      bool bLoadedWorldIndependentGameplay = false;
      bool bLoadedNonGameplay = false;
      bool bLoadedGameplayMusic = false;

      /// <summary>
      /// Chooses the world whose Bad and OK music pair loadGameplayMusic loads; NUM_IDS counts the
      /// worlds and matches no case in that switch.
      /// </summary>
      public enum GAMEPLAY_MUSIC_ID
      {
         BEACH = 0,
         FOREST,
         CITY,
         CLOUDS,
         CAVE,
         FACTORY,
         BOSS,

         NUM_IDS,
      }

      /// <summary>
      /// Set by the load methods and reset to null by the matching unload; GameplayMusic holds
      /// whichever world's pair was loaded last.
      /// </summary>
      public Music.WAV TitleScreen;
      public Music.WAV GameplayMusic;
      public Music.WAV StarRide;
      public Music.WAV Overworld;
      public Music.WAV DeathJingle;
      public Music.WAV Stats;
      public Music.WAV Intro;
      public Music.WAV Outro;
      public Music.WAV Credits;
      public Music.WAV Credits2;
      
      /// <summary>
      /// Hold what is currently loaded; the unload methods remove entries whose assets were freed,
      /// and StopMusic and the StopAll, PauseAll and ResumeAll methods walk them.
      /// </summary>
      public static List<SFX> soundList = new List<SFX>();
      public static List<Music.WAV> musicList=new List<Music.WAV>();
      
      /// <summary>
      /// Each SFX is created by one load method, added to soundList and set to null by the matching
      /// unload, so reading one while its group is unloaded gives null.
      /// </summary>
      public SFX grindStart; public SFX grindLoop; 
      public SFX flip; public SFX flop; public SFX jump; public SFX landing; public SFX falling; public SFX grabberAttach;
      public SFX grabberAttachItem; public SFX boost; public SFX die; 
      public SFX walk;
      public SFX urchinAttack;
      public SFX roboUrchinAttack0; public SFX roboUrchinAttack1; public SFX roboUrchinAttack2; public SFX roboUrchinAttack3;
      public SFX roboUrchinAttack4;
      public SFX enemyCollide; public SFX burrAttach; public SFX burrDamage; public SFX roboStomp;
      public SFX roboBatteryDrain; public SFX roboDead1; public SFX roboDead2; public SFX roboDead3;
      /// <summary>
      /// Built with NUM_TIMEPELLETS slots by loadWorldIndependentGameplay and dropped again when
      /// that group unloads.
      /// </summary>
      public SFX[] timePellets;
      public SFX lifeToken; public SFX hatGet;
      public SFX timeWarning;
      public SFX kids; public SFX select; public SFX confirm; public SFX go_Spoken; public SFX gimbal_Spoken; public SFX go_ex_Spoken;
      public SFX spring; public SFX gear; public SFX explosion;
      public SFX baddieDie;
      public SFX medal; public SFX medal1; public SFX medal2; public SFX medal3;
      public SFX levelUnlock; public SFX levelSelect; public SFX worldClear; public SFX breadcrumb;
      public SFX fireworks; 
      public SFX checkpoint;
      public SFX lostLife;
      public SFX pause;
      public SFX rain; public SFX thunderFar; public SFX thunderClose;
      public SFX letterSelect; public SFX letterCycle; public SFX hatCycle;
      public SFX cutsceneLoop;

      /// <summary>
      /// With musicOn false, music still starts but each track is set to volume 0. sfxOn gates the
      /// first PlaySound overload, setFadeIn and setFadeOut; the overload of PlaySound that takes
      /// pitch first does not read it.
      /// </summary>
      public bool musicOn = true;
      public bool sfxOn = true;

      /// <summary>
      /// Mix creates each mixer on its first use. mixed lists every sound and music object ever
      /// handed over, so each object reaches a mixer at most once; nothing here removes entries
      /// from it.
      /// </summary>
      SFXMixer sfxMixer;
      MusicMixer musicMixer;
      List<object> mixed = new List<object>();

      /// <summary>
      /// Built once, when the class is first used.
      /// </summary>
      private static SoundManager inst = new SoundManager();
      public static SoundManager Inst { get { return inst; } }

      /// <summary>
      /// One manager per load group, so Unload on one frees only that group's assets. forestContent
      /// and cityContent are used here only in Final.
      /// </summary>
      public ContentManager usedEverywhereContent;
      public ContentManager WorldIndependentGameplayContent;
      public ContentManager NonGameplayContent;
      public ContentManager gameplayMusicContent;
      public ContentManager forestContent;
      public ContentManager cityContent;
       
      /// <summary>
      /// Clears both lists, disposes every manager and stops the MediaPlayer song. The fields and
      /// loaded flags keep their values, and a manager field still null makes its Dispose call
      /// throw.
      /// </summary>
      public void Final()
      {
          soundList.Clear();
          musicList.Clear();
          usedEverywhereContent.Dispose();
          WorldIndependentGameplayContent.Dispose();
          NonGameplayContent.Dispose();
          gameplayMusicContent.Dispose();
          forestContent.Dispose();
          cityContent.Dispose();
          MediaPlayer.Stop();
      }

      /// <summary>
      /// Plays through MediaPlayer, which holds one song at a time, so this replaces any song it
      /// was already playing; the WAV overloads below use SoundEffect instances instead.
      /// </summary>
      public void PlayMusic(Music.MP3 music)
      {
          MediaPlayer.Play(music.song);
          // Set after Play; the repeat setting belongs to the MediaPlayer as a whole rather than
          // to this one song.
          MediaPlayer.IsRepeating = music.bRepeating;
      }

      /// <summary>
      /// Starts every track of the piece on its own instance in one pass, so multi-track pieces
      /// such as the Bad and OK pair from loadGameplayMusic start together and can then be muted or
      /// faded per track.
      /// </summary>
      public void PlayMusic(Music.WAV music, bool loop, bool checkIfAlreadyPlaying = true)
      {
         for (int trackNum = 0; trackNum < music.numTracks; trackNum++)
         {
            // With checkIfAlreadyPlaying true, a track that is playing or paused is left alone and
            // only a never-started or stopped track restarts. With it false, every track gets a
            // new instance and the old one is no longer referenced here, so StopMusic cannot reach
            // it.
            if (checkIfAlreadyPlaying == false || music.inst[trackNum] == null || music.inst[trackNum].State == SoundState.Stopped)
            {
               music.inst[trackNum] = music.tracks[trackNum].CreateInstance();
               music.inst[trackNum].IsLooped = loop;
               // Volume is set right after Play, from the stored per-track level or 0 with music
               // off.
               music.inst[trackNum].Play();

               for (int i = 0; i < musicList.Count; i++)
               {
                  if (musicList[i] == music)
                  {
                     musicList[i] = music;
                     break;
                  }
               }

               if (musicOn == true)
               {
                  // volume holds the current level of each track, which MuteTrack may have set to
                  // 0; volumePerm keeps the level that UnmuteTrack returns to.
                  music.inst[trackNum].Volume = music.volume[trackNum];
               }
               else
               {
                  music.inst[trackNum].Volume = 0;
               }
            }
         }
      }

      /// <summary>
      /// Stops the MediaPlayer song and every track of every WAV still listed in musicList; a piece
      /// not in that list is not reached.
      /// </summary>
      public void StopMusic()
      {
         MediaPlayer.Stop();

         for (int i = 0; i < musicList.Count; i++)
         {
            if (musicList[i] != null)
            {
               StopMusic(musicList[i]);
            }
         }
      }
      /// <summary>
      /// Skips tracks never started and instances already disposed, as they are once their group's
      /// manager has been unloaded.
      /// </summary>
      public void StopMusic(Music.WAV music)
      {
         for (int trackNum = 0; trackNum < music.numTracks; trackNum++)
         {
            if (music.inst[trackNum] != null && music.inst[trackNum].IsDisposed == false)
            {
               music.inst[trackNum].Stop();  
            }
         }
      }
      /// <summary>
      /// Pauses each started track; ResumeMusic resumes only tracks found in the Paused state, so a
      /// track stopped in between stays stopped.
      /// </summary>
      public void PauseMusic(Music.WAV music)
      {
         for (int trackNum = 0; trackNum < music.numTracks; trackNum++)
         {
            if (music.inst[trackNum] != null)
            {
               music.inst[trackNum].Pause();
            }
         }
      }
      public void ResumeMusic(Music.WAV music)
      {
         for (int trackNum = 0; trackNum < music.numTracks; trackNum++)
         {
            if (music.inst[trackNum] != null && music.inst[trackNum].IsDisposed == false && music.inst[trackNum].State == SoundState.Paused)
            {
               music.inst[trackNum].Resume();
            }
         }
      }
      /// <summary>
      /// Sets both the stored level and the live instance to 0, so a later PlayMusic also starts
      /// this track silent. The track must already have an instance and track must be below
      /// numTracks.
      /// </summary>
      public void MuteTrack(Music.WAV music, int track)
      {
         music.volume[track] = 0;
         music.inst[track].Volume = music.volume[track];
      }
      /// <summary>
      /// Restores the level from volumePerm, or keeps 0 with music off. For example, with the
      /// FOREST pair loaded, unmuting track 1 sets it back to 0.30.
      /// </summary>
      public void UnmuteTrack(Music.WAV music, int track)
      {
         if (musicOn == true)
         {
            music.volume[track] = music.volumePerm[track];
         }
         else
         {
            music.volume[track] = 0;
         }
         
         music.inst[track].Volume = music.volume[track];
      }

      // fireAndForget: if SFX is not fire and forget, then changing the volume or pitch won't have any effect
      // on anything that's currently being played. You need to set those properties before you start playing the SFX.
      // It just kinda sucks that way, but pretty much every other game to ever exist on the planet has this limitation too.
      public void PlaySound(SFX sound, bool fireAndForget, bool loop = false, float pitch = 0)
      {
          // With effects off nothing plays. An instance still playing is neither restarted nor
          // layered, even in fire-and-forget mode; the sound plays again only once the instance
          // has stopped or paused, and a paused instance is then replaced by a new one in
          // non-fire-and-forget mode.
          if (sfxOn)
          {
              if (sound != null && sound.inst != null)  // We had sound instance, but it finished (probably looping)
              {
                  // Clears any fade and restores the base volume first, so a sound faded down
                  // while still playing becomes audible again at its normal level.
                  FadeReset(sound);
                  if (sound.inst.State != SoundState.Playing)
                  {
                      if (fireAndForget)
                      {
                          // The one-shot gets pitch in -1..1, where 0 is unchanged, and pan 0,
                          // which is centred; it has no handle, so StopSound, the pitch methods
                          // and the volume methods cannot reach it.
                          sound.sfx.Play(sound.volume, pitch, 0);
                      }
                      else
                      {
                          // This path does not apply the pitch argument; the overload taking pitch
                          // first sets it on the new instance.
                          sound.inst = sound.sfx.CreateInstance();
                          sound.inst.IsLooped = loop;
                          sound.inst.Play();
                          sound.inst.Volume = sound.volume;
                      }
                  }
              }
              else // We have no sound instance, we just got to this point and need it created
              {
                  // FadeReset does nothing here because there is no instance yet. In
                  // fire-and-forget mode inst stays null, so every call keeps taking this branch.
                  FadeReset(sound);
                  if (fireAndForget)
                  {
                      sound.sfx.Play(sound.volume, pitch, 0);
                  }
                  else
                  {
                      sound.inst = sound.sfx.CreateInstance();
                      sound.inst.IsLooped = loop;
                      sound.inst.Play();
                      sound.inst.Volume = sound.volume;
                  }
              }
          }
      }
      /// <summary>
      /// Same flow as the overload above, except that sfxOn is not read, pitch is also applied to
      /// newly created instances, and IsLooped is set on an existing instance before its state is
      /// checked.
      /// </summary>
      public void PlaySound(SFX sound, float pitch, bool fireAndForget, bool loop = false)
      {
         if (sound.inst != null)
         {
            sound.inst.IsLooped = loop;
            FadeReset(sound);

            if (sound.inst.State != SoundState.Playing)
            {
               if (fireAndForget)
               {
                  sound.sfx.Play(sound.volume, pitch, 0);
               }
               else
               {
                  sound.inst = sound.sfx.CreateInstance();
                  sound.inst.IsLooped = loop;
                  sound.inst.Play();
                  sound.inst.Volume = sound.volume;
                  sound.inst.Pitch = pitch;
               }
            }
         }
         else // We have no sound instance, we just got to this point and need it created
         {
            FadeReset(sound);
            if (fireAndForget)
            {
               sound.sfx.Play(sound.volume, pitch, 0);
            }
            else
            {
               sound.inst = sound.sfx.CreateInstance();
               sound.inst.IsLooped = loop;
               sound.inst.Play();
               sound.inst.Volume = sound.volume;
               sound.inst.Pitch = pitch;
            }
         }
      }
      /// <summary>
      /// Stops only the stored instance; fire-and-forget plays have none and run to their end.
      /// </summary>
      public void StopSound(SFX sound)
      {
         if (sound.inst != null)
         {
            sound.inst.Stop();
         }
      }
      public void PauseSound(SFX sound)
      {
         if (sound.inst != null)
         {
            sound.inst.Pause();
         }
      }
      /// <summary>
      /// Only a paused instance resumes, so ResumeAllSounds leaves stopped and playing sounds as
      /// they are.
      /// </summary>
      public void ResumeSound(SFX sound)
      {
         if (sound.inst != null && sound.inst.State == SoundState.Paused)
         {
            sound.inst.Resume();
         }
      }
      /// <summary>
      /// Walks soundList, so only sounds from groups loaded at the time are reached.
      /// </summary>
      public void StopAllSounds()
      {
         foreach(SFX sound in soundList)
         {
            StopSound(sound);
         }
      }
      public void PauseAllSounds()
      {
         foreach (SFX sound in soundList)
         {
            PauseSound(sound);
         }
      }
      public void ResumeAllSounds()
      {
         foreach (SFX sound in soundList)
         {
            ResumeSound(sound);
         }
      }
      /// <summary>
      /// Lowers pitch by amount without going below -1. For example, at pitch -0.8 with amount 0.3
      /// the test -0.8 &gt;= -0.7 fails and pitch becomes -1; from 0 it becomes -0.3.
      /// </summary>
      public void PitchDown(SFX sound, float amount)
      {
         if (sound.inst != null)
         {
            if (sound.inst.Pitch >= amount - 1)
            {
               sound.inst.Pitch -= amount;
            }
            else
            {
               sound.inst.Pitch = -1;
            }
         }
      }
      /// <summary>
      /// Mirror of PitchDown, capped at 1: at 0.9 with amount 0.2 the test 0.9 &lt;= 0.8 fails and
      /// pitch is set to 1.
      /// </summary>
      public void PitchUp(SFX sound, float amount)
      {
         if (sound.inst != null)
         {
            if (sound.inst.Pitch <= 1 - amount)
            {
               sound.inst.Pitch += amount;
            }
            else
            {
               sound.inst.Pitch = 1;
            }
         }
      }
      // One generator for every call, so calls within the same millisecond give different pitches.
      Random rand = new Random();
      /// <summary>
      /// Creates an instance when there is none so the pitch has somewhere to go; inst is then
      /// non-null, so a following PlaySound takes its first branch.
      /// </summary>
      public void RandomPitch(SFX sound, float min, float max)
      {
         if (sound.inst == null)
         {
            sound.inst = sound.sfx.CreateInstance();
         }

         if (sound.inst != null)
         {
            // Uniform in min..max: with min -0.2, max 0.2 and NextDouble 0.75 the pitch is -0.2 +
            // 0.75 * 0.4 = 0.1. Both bounds should lie within -1..1.
            sound.inst.Pitch = min + (float)rand.NextDouble() * (max - min);
         }
      }
      /// <summary>
      /// Pitch 0 plays the sound unshifted.
      /// </summary>
      public void PitchReset(SFX sound)
      {
         if (sound.inst != null)
         {
            sound.inst.Pitch = 0;
         }
      }
      /// <summary>
      /// Changes the live instance only; sound.volume stays, so FadeReset or the next PlaySound
      /// brings the level back to it.
      /// </summary>
      public void VolumeDecr(SFX sound, float amount)
      {
         if (sound.inst != null)
         {
            // The result is clamped into 0..1 before it is set, since the instance refuses a
            // volume outside that range. For example, 0.1 minus 0.25 gives 0.
            float volume = sound.inst.Volume - amount;
            if (volume < 0)
            {
               volume = 0;
            }
            sound.inst.Volume = volume;
         }
      }
      /// <summary>
      /// Clamped at 1 in the same way; for example 0.9 plus 0.25 gives 1.
      /// </summary>
      public void VolumeIncr(SFX sound, float amount)
      {
         if (sound.inst != null)
         {
            float volume = sound.inst.Volume + amount;
            if (volume > 1)
            {
               volume = 1;
            }
            sound.inst.Volume = volume;
         }
      }
      /// <summary>
      /// Stores the mode for one track and hands the whole piece to the music mixer, which does the
      /// fading; a piece already handed over is not added again.
      /// </summary>
      public void SetTrackFadeMode(Music.WAV music, int trackNum, Music.FadeMode fadeMode)
      {
          music.fadeMode[trackNum] = fadeMode;
          Mix(music);
      }
      /// <summary>
      /// Sets the flags and hands the sound to the mixer, only on an instance that is currently
      /// playing with effects on. The volume is not changed here; the mixer lowers it.
      /// </summary>
      public void setFadeOut(SFX sfx)
      {
          if (sfx.inst != null && sfxOn && sfx.inst.State == SoundState.Playing) // The only case where we set fadeOut is when it's currently active
          {
              sfx.fadeOut = true;
              sfx.fadeIn = false;
              Mix(sfx);
          }
      }
      /// <summary>
      /// Plays the sound through PlaySound, which also clears old fade flags and sets the base
      /// volume, then marks it for fade-in and hands it to the mixer. As in PlaySound, a sound
      /// already playing is not restarted.
      /// </summary>
      public void setFadeIn(SFX sfx, bool fireAndForget, bool loop = false)
      {
          if (sfxOn)
          {
              PlaySound(sfx, fireAndForget, loop);
              sfx.fadeIn = true;
              sfx.fadeOut = false;
              Mix(sfx);
          }
      }
      /// <summary>
      /// Hands a sound whose fade is set to its mixer, once. Each mixer is created, with the
      /// running game, for the first sound it gets.
      /// </summary>
      private void Mix(SFX sfx)
      {
          // One list holds both sounds and music, so the check covers both Mix overloads.
          if (!mixed.Contains(sfx))
          {
              mixed.Add(sfx);
              if (sfxMixer == null)
                  sfxMixer = new SFXMixer(sfx, BaseObject.gameLoop);
              else
                  sfxMixer.addSfx(sfx);
          }
      }
      /// <summary>
      /// Same once-only handover for music, building the music mixer on first use.
      /// </summary>
      private void Mix(Music.WAV music)
      {
          if (!mixed.Contains(music))
          {
              mixed.Add(music);
              if (musicMixer == null)
                  musicMixer = new MusicMixer(music, BaseObject.gameLoop);
              else
                  musicMixer.addMusic(music);
          }
      }
      /// <summary>
      /// Clears both fade flags and restores the base volume only when an instance exists; without
      /// one the flags keep their values.
      /// </summary>
      public void FadeReset(SFX sound)
      {
          if (sound.inst != null)
          {
              sound.fadeOut = false;
              sound.fadeIn = false;
              sound.inst.Volume = sound.volume;
          }
      }

      // -------------------
      // CONTENT MANAGER SHIT

      public void CleanUpMusicList()
      {
         // Removes null entries and music whose tracks were unloaded. i-- re-checks the index
         // after RemoveAt, because the following entry has shifted into it. Without it,
         // back-to-back entries would be skipped.
         for (int i = 0; i < musicList.Count; i++)
         {
            // Only track 0 is tested, since every track of a piece is loaded through the same
            // manager and so is freed with the others.
            if (musicList[i] == null || musicList[i].tracks[0].IsDisposed)
            {
               musicList.RemoveAt(i);
               i--;
            }
         }
      }

      // LOAD NON GAMEPLAY
      public bool loadNonGameplay()
      {
         // Loads the title, overworld, credits, intro and outro music and this group's SFX.
         // Returns true when it loaded and false when the group was already loaded.
         if (bLoadedNonGameplay == false)
         {
            // Each piece here is a single track with the same level given twice. If an asset is
            // missing, Load throws partway, leaving earlier entries in the lists while the flag
            // stays false, so a retry adds them again.
            musicList.Add( TitleScreen = new Music.WAV( new SoundEffect[]{ NonGameplayContent.Load<SoundEffect>("Music/TitleScreen") }, 1, new float[]{1.0f}, new float[]{1.0f} ) );
            musicList.Add(Overworld = new Music.WAV(new SoundEffect[] { NonGameplayContent.Load<SoundEffect>("Music/Overworld") }, 1, new float[] { 0.90f },  new float[] { 0.90f }));
            musicList.Add(Credits = new Music.WAV(new SoundEffect[] { NonGameplayContent.Load<SoundEffect>("Music/Credits") }, 1, new float[] { 0.80f }, new float[] { 0.80f }));
            musicList.Add(Credits2 = new Music.WAV(new SoundEffect[] { NonGameplayContent.Load<SoundEffect>("Music/Credits2") }, 1, new float[] { 0.80f }, new float[] { 0.80f }));
            musicList.Add(Intro = new Music.WAV(new SoundEffect[] { NonGameplayContent.Load<SoundEffect>("Music/Intro") }, 1, new float[] { 1.0f }, new float[] { 1.0f }));
            musicList.Add(Outro = new Music.WAV(new SoundEffect[] { NonGameplayContent.Load<SoundEffect>("Music/Outro") }, 1, new float[] { 1.0f }, new float[] { 1.0f }));
            soundList.Add(baddieDie = new SFX(NonGameplayContent.Load<SoundEffect>("SFX/Misc/BaddieDie"), 0.7f));
            soundList.Add(levelUnlock = new SFX(NonGameplayContent.Load<SoundEffect>("SFX/Misc/LevelUnlock"), 0.3f));
            soundList.Add(worldClear = new SFX(NonGameplayContent.Load<SoundEffect>("SFX/Misc/WorldCleared"), 0.8f));
            soundList.Add(breadcrumb = new SFX(NonGameplayContent.Load<SoundEffect>("SFX/Misc/Breadcrumb"), 0.5f));
            soundList.Add(walk = new SFX(NonGameplayContent.Load<SoundEffect>("SFX/Player/Walk"), 0.2f));
            soundList.Add(medal1 = new SFX(NonGameplayContent.Load<SoundEffect>("SFX/Misc/Medal1"), 0.5f));
            soundList.Add(medal2 = new SFX(NonGameplayContent.Load<SoundEffect>("SFX/Misc/Medal2"), 0.5f));
            soundList.Add(medal3 = new SFX(NonGameplayContent.Load<SoundEffect>("SFX/Misc/Medal3"), 0.5f));

            // The assignment yields the new flag value, so a fresh load returns true.
            return bLoadedNonGameplay = true;
         }
         return false;
      }
      // LOAD GAMEPLAY WORLD INDEPENDENT
      public bool loadWorldIndependentGameplay()
      {
         if (bLoadedWorldIndependentGameplay == false)
         {
            // Rebuilt on every load of this group and filled by the slot-0 load below.
            timePellets = new SFX[NUM_TIMEPELLETS];

            musicList.Add(StarRide = new Music.WAV(new SoundEffect[] { WorldIndependentGameplayContent.Load<SoundEffect>("Music/StarRide") }, 1, new float[] { 0.95f }, new float[] { 0.95f }));
            musicList.Add(DeathJingle = new Music.WAV(new SoundEffect[] { WorldIndependentGameplayContent.Load<SoundEffect>("Music/DeathJingle") }, 1, new float[] { 0.8f }, new float[] { 0.8f }));
            musicList.Add(Stats = new Music.WAV(new SoundEffect[] { WorldIndependentGameplayContent.Load<SoundEffect>("Music/Stats") }, 1, new float[] { 0.4f }, new float[] { 0.4f }));
            soundList.Add(timeWarning = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Misc/TimeWarning"), 0.7f));
            soundList.Add(go_Spoken = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Misc/Go_Spoken"), 0.5f));
            soundList.Add(gimbal_Spoken = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Misc/Gimbal_Spoken"), 0.5f));
            soundList.Add(go_ex_Spoken = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Misc/Go_ex_Spoken"), 0.4f));
            soundList.Add(spring = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Misc/Spring"), 1));
            soundList.Add(gear = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Misc/gear"), 1));
            soundList.Add(explosion = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Misc/explosion"), 0.6f));
            soundList.Add(fireworks = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Misc/fireworks"), 0.4f));
            soundList.Add(grindStart = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Player/GrindStart"), 0.3f));
            soundList.Add(grindLoop = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Player/GrindLoop"), 0.4f));
            soundList.Add(flip = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Player/Flip"), 0.5f));
            soundList.Add(flop = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Player/Flop"), 0.5f));
            soundList.Add(jump = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Player/Jump"), 0.3f));
            soundList.Add(landing = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Player/Landing"), 0.17f));
            soundList.Add(falling = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Player/Falling"), 0.3f));
            soundList.Add(grabberAttach = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Player/GrabberAttach"), 0.3f));
            soundList.Add(grabberAttachItem = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Player/GrabberAttachItem"), 0.45f));
            soundList.Add(boost = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Player/Boost"), 0.95f));
            soundList.Add(die = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Player/Die"), 1f));
            soundList.Add(urchinAttack = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Enemies/UrchinAttack"), 0.275f));
            soundList.Add(roboUrchinAttack0 = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Enemies/RoboUrchinAttack0"), 0.35f));
            soundList.Add(roboUrchinAttack1 = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Enemies/RoboUrchinAttack1"), 0.3f));
            soundList.Add(roboUrchinAttack2 = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Enemies/RoboUrchinAttack2"), 0.35f));
            soundList.Add(roboUrchinAttack3 = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Enemies/RoboUrchinAttack3"), 0.3f));
            soundList.Add(roboUrchinAttack4 = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Enemies/RoboUrchinAttack4"), 0.35f));
            soundList.Add(enemyCollide = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Enemies/Collide"), 1f));
            soundList.Add(burrAttach = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Enemies/BurrAttach"), 1f));
            soundList.Add(burrDamage = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Enemies/BurrDamage"), 1f));
            soundList.Add(roboStomp = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Enemies/RoboStomp"), 0.25f));
            // Loads the same asset name as burrDamage and lostLife; a ContentManager returns its
            // cached asset for a repeated name, so these SFX share one sound but each has its own
            // volume and instance.
            soundList.Add(roboBatteryDrain = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Enemies/BurrDamage"), 1f));
            soundList.Add(roboDead1 = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Enemies/robotDead_No1"), 1f));
            soundList.Add(roboDead2 = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Enemies/robotDead_Gimbal"), 1f));
            soundList.Add(roboDead3 = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Enemies/robotDead_No2"), 1f));
            soundList.Add(cutsceneLoop = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Misc/cutsceneLoop"), 0.6f));
            // The only pellet sound, matching NUM_TIMEPELLETS of 1.
            soundList.Add(timePellets[0] = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Items/TimePellet0"), 0.25f));
            soundList.Add(lifeToken = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Items/LifeToken"), 0.7f));
            soundList.Add(hatGet = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Items/HatGet"), 0.85f));
            soundList.Add(checkpoint = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Misc/Checkpoint"), 0.6f));
            soundList.Add(lostLife = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Enemies/BurrDamage"), 1f));
            soundList.Add(pause = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Misc/Pause"), 0.8f));
            soundList.Add(rain = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Misc/rain"), 0.5f));
            soundList.Add(thunderClose = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Misc/ThunderClose"), 1f));
            soundList.Add(thunderFar = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Misc/ThunderFar"), 1f));
            soundList.Add(letterSelect = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Misc/LetterSelect"), 0.5f));
            soundList.Add(letterCycle = new SFX(WorldIndependentGameplayContent.Load<SoundEffect>("SFX/Misc/LetterCycle"), 0.5f));
            
            return bLoadedWorldIndependentGameplay = true;
         }
         return false;
      }
      // LOAD USED EVERYWHERE
      public bool loadUsedEverywhere()
      {
         if (bLoadedUsedEverywhere == false)
         {
            // Sounds loaded through usedEverywhereContent, each with its own level, from 0.05 for
            // hatCycle to 0.7.
            soundList.Add(kids = new SFX(usedEverywhereContent.Load<SoundEffect>("SFX/Misc/Kids"), 0.7f));
            soundList.Add(medal = new SFX(usedEverywhereContent.Load<SoundEffect>("SFX/Misc/Medal"), 0.7f));
            soundList.Add(confirm = new SFX(usedEverywhereContent.Load<SoundEffect>("SFX/Misc/Confirm"), 0.4f));
            soundList.Add(select = new SFX(usedEverywhereContent.Load<SoundEffect>("SFX/Misc/MenuSelection"), 0.3f));
            soundList.Add(levelSelect = new SFX(usedEverywhereContent.Load<SoundEffect>("SFX/Misc/LevelSelect"), 0.4f));
            soundList.Add(hatCycle = new SFX(usedEverywhereContent.Load<SoundEffect>("SFX/Misc/HatCycle"), 0.05f));

            return bLoadedUsedEverywhere = true;
         }
         return false;
      }
      // LOAD GAMEPLAY WORLD DEPENDENT
      public bool loadGameplayMusic( GAMEPLAY_MUSIC_ID music )
      {
         // Loads one world's music as a two-track piece: track 0 is the Bad mix and track 1 the OK
         // mix, each at its own level. While the flag is set, a call for another world returns
         // false and keeps the old music, so unloadGameplayMusic must come first.
         if (bLoadedGameplayMusic == false)
         {
            string name = "";
            float okVol = 0.0f;
            float badVol = 0.0f;

            // Picks the asset prefix and two levels; for example CITY gives Music/CityBad at 0.55
            // and Music/CityOK at 0.475.
            switch (music)
            {
               case GAMEPLAY_MUSIC_ID.BEACH:
                  name = "Beach";
                  badVol = 0.65f;
                  okVol = 0.75f;
                  break;
               case GAMEPLAY_MUSIC_ID.FOREST:
                  // The FOREST world loads the assets named Autumn.
                  name = "Autumn";
                  badVol = 0.80f;
                  okVol = 0.30f;
                  break;
               case GAMEPLAY_MUSIC_ID.CITY:
                  name = "City";
                  badVol = 0.55f;
                  okVol = 0.475f;
                  break;
               case GAMEPLAY_MUSIC_ID.CLOUDS:
                  name = "Clouds";
                  badVol = 0.30f;
                  okVol = 0.35f;
                  break;
               case GAMEPLAY_MUSIC_ID.CAVE:
                  name = "Cave";
                  badVol = 0.6f;
                  okVol = 0.275f;
                  break;
               case GAMEPLAY_MUSIC_ID.FACTORY:
                  name = "Factory";
                  badVol = 0.35f;
                  okVol = 0.4f;
                  break;
               case GAMEPLAY_MUSIC_ID.BOSS:
                  name = "Boss";
                  badVol = 0.4f;
                  okVol = 0.38f;
                  break;
            }

            // Added to musicList so StopMusic and CleanUpMusicList reach it; PlayMusic starts both
            // tracks together, and MuteTrack, UnmuteTrack or the fade modes then switch between
            // them.
            musicList.Add(GameplayMusic = new Music.WAV(new SoundEffect[]{ 
               gameplayMusicContent.Load<SoundEffect>("Music/" + name + "Bad"),
               gameplayMusicContent.Load<SoundEffect>("Music/" + name + "OK"),
             }, 2, new float[] { badVol, okVol }, new float[] { badVol, okVol } ) );

            return bLoadedGameplayMusic = true;
         }
         return false;
      }

      // UNLOAD NON GAMEPLAY
      public bool unloadNonGameplay()
      {
         // Returns false after unloading and true when the group was not loaded, the reverse sense
         // of the load methods' result.
         if (bLoadedNonGameplay == true)
         {
            // Unload frees every asset loaded through this manager, so instances still referring
            // to them become disposed. Only the SFX whose sound was freed leave soundList; the
            // other groups' entries stay.
            NonGameplayContent.Unload();
            soundList.RemoveAll(sound => sound.sfx.IsDisposed);

            // Dropping these fields removes this class's last references to the freed objects
            // before the forced collection runs.
            TitleScreen = null;
            Overworld = null;
            Credits = null;
            Credits2 = null;
            Intro = null;
            Outro = null;
            baddieDie = null;
            levelUnlock = null;
            worldClear = null;
            breadcrumb = null;
            medal1 = null;
            medal2 = null;
            medal3 = null;
            walk = null;
            
            // Removes this group's music from musicList, found by its disposed first track.
            CleanUpMusicList();
            GC.Collect();
            return bLoadedNonGameplay = false;
         }
         return true;
      }
      // UNLOAD GAMEPLAY WORLD DEPENDENT
      public bool unloadGameplayMusic()
      {
         // No SFX is loaded through gameplayMusicContent, so only GameplayMusic is affected; call
         // this before loading another world's music.
         if (bLoadedGameplayMusic == true)
         {
            // Unloading frees both tracks, so any instances still playing them become disposed.
            gameplayMusicContent.Unload();
            soundList.RemoveAll(sound => sound.sfx.IsDisposed);

            GameplayMusic = null;

            CleanUpMusicList();
            GC.Collect();
            return bLoadedGameplayMusic = false;
         }
         return true;
      }
      // UNLOAD USED EVERYWHERE
      public bool unloadUsedEverywhere()
      {
         // Same steps as the other unloads, without a forced collection.
         if (bLoadedUsedEverywhere == true)
         {
            usedEverywhereContent.Unload();
            soundList.RemoveAll(sound => sound.sfx.IsDisposed);

            kids = null;
            medal = null;
            confirm = null;
            select = null;
            levelSelect = null;
            hatCycle = null;

            CleanUpMusicList();
            return bLoadedUsedEverywhere = false;
         }
         return true;
      }
      // UNLOAD GAMEPLAY WORLD INDEPENDENT
      public bool unloadWorldIndependentGameplay()
      {
         // Frees the gameplay sounds and the StarRide, DeathJingle and Stats music; these leave
         // musicList through CleanUpMusicList below.
         if (bLoadedWorldIndependentGameplay == true)
         {
            WorldIndependentGameplayContent.Unload();
            soundList.RemoveAll(sound => sound.sfx.IsDisposed);

            StarRide = null;
            DeathJingle = null;
            Stats = null;
            timeWarning = null;
            go_Spoken = null;
            gimbal_Spoken = null;
            go_ex_Spoken = null;
            spring = null;
            gear = null;
            explosion = null;
            fireworks = null;
            grindStart = null;
            grindLoop = null;
            flip = null;
            flop = null;
            jump = null;
            landing = null;
            falling = null;
            grabberAttach = null;
            grabberAttachItem = null;
            boost = null;
            die = null;
            urchinAttack = null;
            roboUrchinAttack0 = null;
            roboUrchinAttack1 = null;
            roboUrchinAttack2 = null;
            roboUrchinAttack3 = null;
            roboUrchinAttack4 = null;
            enemyCollide = null;
            burrAttach = null;
            burrDamage = null;
            roboStomp = null;
            roboBatteryDrain = null;
            roboDead1 = null;
            roboDead2 = null;
            roboDead3 = null;
            cutsceneLoop = null;
            timePellets[0] = null;
            lifeToken = null;
            hatGet = null;
            checkpoint = null;
            lostLife = null;
            pause = null;
            rain = null;
            thunderClose = null;
            thunderFar = null;
            letterSelect = null;
            letterCycle = null;

            // The slot is cleared and then the array itself dropped; the next
            // loadWorldIndependentGameplay builds a new one.
            timePellets = null;

            CleanUpMusicList();
            GC.Collect();
            return bLoadedWorldIndependentGameplay = false;
         }
         return true;
      }
   }
}
