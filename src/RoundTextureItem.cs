// 装饰图片数据模型
public class RoundTextureItem
{
    /// <summary>
    /// Row id; texturePath holds the table's texture column.
    /// </summary>
    public int id;
    public string texturePath;
}
