/// <summary>
/// The data type a FieldDescriptor records for its field.
/// </summary>
internal enum DataType
{
}
