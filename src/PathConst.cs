/// <summary>
/// Folder prefixes joined with a file name to form a load path, so each one keeps its trailing
/// slash.
/// </summary>
public class PathConst
{
	/// <summary>
	/// 预制体的文件加
	/// assets/prefab
	/// </summary>
	public const string prefabPath = "Prefab/";

	/// <summary>
	/// 声音文件路径
	/// assets/audio
	/// </summary>
	public const string audioPath = "Audio/";

    /// <summary>
    /// json文件路径
    /// assest/jsonData
    /// </summary>
    public const string jsonDataPath = "JsonData/";

    /// <summary>
    /// 贴图路径文件
    /// resources/texture
    /// </summary>
    public const string texturePath = "Texture/";

	/// <summary>
	/// 角色图片路径
	/// </summary>
	public const string textureRolePath = "Texture/role/";

	/// <summary>
	/// 场景图片路径
	/// </summary>
	public const string textureScenePath = "Texture/scene/";

    /// <summary>
    /// 细节大图片路径
    /// </summary>
    public const string textureDetailPath = "Texture/detail/";

    /// <summary>
    /// 线索图片路径
    /// </summary>
    public const string textureEvidencePath = "Texture/evidence/";

    /// <summary>
    /// atlas图片路径
    /// resource/sprite
    /// </summary>
    public const string atlasPath = "SpriteAtlas/";
}
