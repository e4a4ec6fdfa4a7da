namespace GALMEZA.Game.UI.Helper
{
    public enum HelperUIPositionType
    {
        /// <summary>
        /// TopCenter
        /// </summary>
        TopCenter,
        /// <summary>
        /// BottomLeft
        /// </summary>
        BottomLeft,
        /// <summary>
        /// TopLeft
        /// </summary>
        TopLeft
    }
}
