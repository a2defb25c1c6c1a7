/// <summary>
/// A parameterless void handler; EventMgr combines these per event id and calls them together.
/// </summary>
public delegate void CallBack();
