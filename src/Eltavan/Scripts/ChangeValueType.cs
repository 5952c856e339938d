/// <summary>
/// Add or Remove, with Add as the default value.
/// </summary>
public enum ChangeValueType
{
    Add,
    Remove
}
