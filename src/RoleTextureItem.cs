// 人物立绘数据
public class RoleTextureItem
{
    public int id;
    /// <summary>
    /// Refers to RoleItem.id in RoleDataSystem.
    /// </summary>
    public int roleId;          // 人物id
    public string roleTexture;  // 主角texture
    public string roleFace;     // 主角魔法表情
    public string facePos;      // 表情显示位置
    public int towards;         // 方向
}
