namespace eltaTia.ClsProperty
{
    /// <summary>
    /// 模板项的数据源类型
    /// </summary>
    public enum En_Type
    {
        自定义 = 0,
        数据字段 = 1
    }
}
