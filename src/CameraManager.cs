namespace Engine
{
    using Microsoft.Xna.Framework;

    /// <summary>
    /// Singleton class that provides a method for accessing multiple cameras.
    /// </summary>
    public class CameraManager
    {
        /// <summary>
        /// Zoom values defining constraints in gameplay mode.
        /// </summary>
		public const float ZOOM_MIN_GAMEPLAY = 0.8f;
		/// <summary>
		/// Gameplay zoom stays within 0.8 to 2.4, a 3:1 range.
		/// </summary>
		public const float ZOOM_MAX_GAMEPLAY = 2.4f;
		public const float ZOOM_RATIO_GAMEPLAY = 0.01f; // Ratio between next and current zoom
        /// <summary>
        /// For example, 0.005 applied to a zoom of 2.0 gives a change of 0.01.
        /// </summary>
        public const float ZOOM_RATE = 0.005f; // Roughly the lowest multiplier that will produce noticeable zoom

        /// <summary>
        /// Instance of CameraManager.
        /// </summary>
        private static CameraManager inst = new CameraManager();

        /// <summary>
        /// A gameplay camera.
        /// </summary>
        private Camera gameCam;

        /// <summary>
        /// A gameplay camera.
        /// </summary>
        public Camera GameCam
        {
            // Both cameras are null until assigned; nothing here checks for that.
            get { return gameCam; }
            set { gameCam = value; }
        }

        /// <summary>
        /// A non gameplay camera.
        /// </summary>
        private Camera hudCam;

        /// <summary>
        /// A non gameplay camera.
        /// </summary>
        public Camera HudCam
        {
            get { return hudCam; }
            set { hudCam = value; }
        }

        /// <summary>
        /// Accessor for the instance of the CameraManager.
        /// </summary>
        public static CameraManager Inst
        {
            // Returns the same instance every time. The cameras set through it are shared by every
            // caller.
            get { return inst; }
        }
    }
}
