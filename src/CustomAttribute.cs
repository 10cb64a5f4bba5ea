/// <summary>
/// Inspector property attributes: two marker attributes that log a warning when constructed, and
/// EnumLabelAttribute, which stores an enum type's names for use as field labels.
/// </summary>
public class CustomListAttribute:UnityEngine.PropertyAttribute
{
    public CustomListAttribute()
    {
        UnityEngine.Debug.LogWarning("Warning");
    }
}

public class CustomList1Attribute:UnityEngine.PropertyAttribute
{
    public CustomList1Attribute()
    {
        UnityEngine.Debug.LogWarning("Warning");
    }
}

//ブレスマップ作成用
[System.AttributeUsage(System.AttributeTargets.Field)]
public class EnumLabelAttribute : UnityEngine.PropertyAttribute
{ 
    public string[] EnumNames { get; private set; }
    public EnumLabelAttribute(System.Type enumType)
    {
        this.EnumNames = System.Enum.GetNames(enumType);
    }
}
