/*
 * Holds one shader property value under a key, its kind fixed by which constructor built it:
 * float, color or texture name. SetMat writes float and color values onto a material with the
 * matching setter.
 */
using UnityEngine;

public class CCShaderValue
{
    public enum ValueType
    {
        FLOAT,
        COLOR,
        TEXTURE,
    }


    /// <summary>
    /// Set only by the constructors; it picks which of the three value fields SetMat reads.
    /// </summary>
    private ValueType m_Type;
    private string m_key;
    private float m_FloatValue;
    private Color m_ColorValue;
    private string m_TextureName;



    public CCShaderValue(string key, float value)
    {
        m_Type = ValueType.FLOAT;
        m_key = key;
        m_FloatValue = value;
    }
    public CCShaderValue(string key, Color value)
    {
        m_Type = ValueType.COLOR;
        m_key = key;
        m_ColorValue = value;
    }

    public CCShaderValue(string key, string value)
    {
        m_Type = ValueType.TEXTURE;
        m_key = key;
        m_TextureName = value;
    }

    public void SetMat(Material mat)
    {
        switch (m_Type)
        {
            case ValueType.FLOAT:
                mat.SetFloat(m_key, m_FloatValue);
                break;
            case ValueType.COLOR:
                mat.SetColor(m_key, m_ColorValue);
                break;
            case ValueType.TEXTURE:
                break;
        }
    }

}
