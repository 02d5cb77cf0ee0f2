// Stand-in for the Energy Bar Toolkit plug-in: a bar's maximum and current value, and the colour of
// its 3D renderer. Nothing is drawn.
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
    public int valueMax { get; private set; }
    public int valueCurrent { get; private set; }

    public void SetValueMax (int value)
    {
        valueMax = value;
    }

    public void SetValueCurrent (int value)
    {
        valueCurrent = value;
    }
}

namespace EnergyBarToolkit
{
    public class FilledRenderer3D : MonoBehaviour
    {
        public Color textureBarColor;
    }
}
