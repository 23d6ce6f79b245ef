/// <summary>
/// Takes no arguments and returns nothing; a plain notification hook.
/// </summary>
public delegate void Callback();
