/// <summary>
/// Takes one argument of type T and returns nothing.
/// </summary>
public delegate void Callback<T>(T arg);
