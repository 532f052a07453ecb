// 人物信息
public class RoleItem
{
    public int id;
    public string roleName;        // 人物名称
    public string roleDescTexture; // 人物简介_图片内容
    public string roleDesc;        // 人物简介_文字内容
    public int defaultfavorite;    // 默认好感度
    public string roleData;        // information人物信息
    public int roleType;           // 1主角 2反派 3重要角色 4普通
    // 获取角色年龄
    public string GetRoleAge()
    {
        // Age, sex, blood type and height are positions 0 to 3 of the comma-separated roleData.
        return GetRoleData(0);
    }
    // 获取性别
    public string GetRoleSex()
    {
        return GetRoleData(1);
    }
    // 血型
    public string GetRoleBloodType()
    {
        return GetRoleData(2);
    }
    // 身高
    public string GetRoleHigh()
    {
        return GetRoleData(3);
    }
    // 获取角色信息的方法
    public string GetRoleData(int index)
    {
        // Splits roleData on every call. An index past the number of parts throws, for example
        // GetRoleHigh on a value with only three parts.
        return Singleton<ToolsManager>.Instance.GetStringSplit(this.roleData,",")[index];
    }
}
