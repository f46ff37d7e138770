using UnityEngine;

/// <summary>
/// The toon shaders shared by every script.
/// </summary>
public class RenderStaticScript : MonoBehaviour
{
    public static Shader SHADER_NORMAL = Shader.Find("Toon/Normal");
    public static Shader SHADER_NORMAL_OUTLINE = Shader.Find("Toon/NormalOutline");
    public static Shader SHADER_RIM_SPECULAR = Shader.Find("Toon/RimSpecular");
    public static Shader SHADER_GREY = Shader.Find("Toon/Grey");
}
