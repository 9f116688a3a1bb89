/// <summary>
/// Callback taking one untyped object argument and returning nothing.
/// </summary>
public delegate void CallBack(object data);
