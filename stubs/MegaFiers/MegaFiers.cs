// Stand-in for the two MegaFiers mesh-deformation types that EnumCollection.cs names (no member is used).
public struct MegaBox3 { }

public class MegaModifiers : UnityEngine.MonoBehaviour { }
