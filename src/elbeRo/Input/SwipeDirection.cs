namespace elbeRo.Input {
    /// <summary>
    /// Main direction of a swipe, as passed to SwipeManager.SwipeDelegate.
    /// </summary>
    public enum SwipeDirection {
    }
}
