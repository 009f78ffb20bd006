/// <summary>
/// Callback types: no argument, a bool, a string, or bool plus two ints.
/// </summary>
public delegate void CallBack_Void();

public delegate void CallBack_Void_B(bool result);

public delegate void CallBack_Void_S(string result);

public delegate void CallBack_Void_BII(bool result, int param1, int param2);
