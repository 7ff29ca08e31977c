namespace quadaDex.Pram
{
    public enum CValueType//对象值类型
	{
		Default,//默认 
		ItemIndex,//项目索引
		ItemText,//项目文本
		ObjectItem//项目对象
	};
	
	public enum ImageType//文件类型
	{
		Bmp,Jpeg,Png,Gif,Tiff
	};
	
	/// <summary>
	/// Ini is zero, so an uninitialised SettingType reads as Ini.
	/// </summary>
	public enum SettingType
	{
		Ini,XML,Json
	}
	
}
