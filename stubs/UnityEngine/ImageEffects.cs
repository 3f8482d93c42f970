// Part of the stand-in for the Unity engine: these stand in for Unity's standard assets (image
// effects and simple water). They are empty components that only exist to be enabled, disabled or
// destroyed.
using UnityEngine;

public class GlowEffect : MonoBehaviour
{
}

public class SSAOEffect : MonoBehaviour
{
}

public class BloomAndLensFlares : MonoBehaviour
{
}

public class Vignetting : MonoBehaviour
{
}

public class AntialiasingAsPostEffect : MonoBehaviour
{
}

public class WaterSimple : MonoBehaviour
{
}
