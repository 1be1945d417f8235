namespace ParkingMania.Services
{
    /// <summary>
    /// Names of the atlases and sprites of friends' pictures.
    /// </summary>
    public static class AtlasDescriptor
    {
        /// <summary>
        /// The atlas the downloaded Facebook pictures are kept in.
        /// </summary>
        public const string FACEBOOK_PICS_ATLAS = "fb_pics";

        /// <summary>
        /// The picture of a friend who has none.
        /// </summary>
        public const string FRIENDS_DEFAULT_PICTURE_NAME = "user_no_fb_pic";
    }
}
