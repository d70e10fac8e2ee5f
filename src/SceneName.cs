public enum SceneName{
    unset = 0,
    splashScreen = 1, //do not change this
    mainMenu = 11,
    loading = 1001,
    /// <summary>
    /// It follows loading at 1001, so debug is 1002 and genericTesting 1003.
    /// </summary>
    debug,
    genericTesting
}
