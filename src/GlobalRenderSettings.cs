/*
 * Turns scene fog off and applies the inspector's ambient colour when the scene starts.
 */
using UnityEngine;

public class GlobalRenderSettings : MonoBehaviour
{

    public Material m_skyBoxMat;
    public Color m_fogColor;
    public Color m_ambColor;

    void Start()
    {
        RenderSettings.fog = false;
        RenderSettings.ambientLight = m_ambColor;
    }
}
