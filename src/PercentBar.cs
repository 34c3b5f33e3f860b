/*
 * Holds a fill fraction that starts at 1; SetPercent clamps its input, so 1.3 stores 1 and -0.2
 * stores 0.
 */
using UnityEngine;

public class PercentBar : MonoBehaviour
{
    private float m_percent = 1;

    public int Width { get; set; }
    public int Height { get; set; }

    public float Percent
    {
        get { return m_percent; }
    }

    public void SetPercent( float percent )
    {
        m_percent = Mathf.Clamp( percent, 0, 1 );
    }
}
