namespace GoogleMobileAds.Api
{
    // Specific positions for a banner.
    public enum AdPosition
    {
        // Banners are shown on the top of the screen.
        Top = 0,

        // Banners are shown on the bottom of the screen.
        Bottom = 1,

        // Banners are shown on the top left of the screen.
        TopLeft = 2,

        // Banners are shown on the top right of the screen.
        TopRight = 3,

        // Banners are shown on the bottom left of the screen.
        BottomLeft = 4,

        // Banners are shown on the bottom right of the screen.
        BottomRight = 5,
    }
} // namespace GoogleMobileAds.Api
