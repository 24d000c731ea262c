/// <summary>
/// UI canvas layers, ordered from Bottom (0) to Top (2).
/// </summary>
public enum EUICanvas
{
    Bottom = 0,
    Middle = 1,
    Top = 2,
}
