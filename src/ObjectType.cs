/// <summary>
/// Kind of a pooled TObject; ObjectPools keys its first level by it.
/// </summary>
public enum ObjectType
{
	Unit
}
