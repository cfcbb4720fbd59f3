/// <summary>
/// One achievement with the explicit value 62, which callers cast to int as an index.
/// </summary>
public enum eAchieve { LiverAnurser = 62 }
