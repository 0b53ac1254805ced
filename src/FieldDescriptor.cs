/// <summary>
/// Describes a field by its data type, name and read-only flag, through plain getters and setters,
/// and reports its kind as DescriptorKind.Field. The setters do no checks, so any value, including
/// a null name, is kept as given.
/// </summary>
sealed class FieldDescriptor : DescriptorBase {
    private DataType dataType;

    private string fieldName;

    private bool readOnly;

    public DataType GetDataType() {
        return this.dataType;
    }

    public void SetDataType(DataType value) {
        this.dataType = value;
    }

    public string GetFieldName() {
        return this.fieldName;
    }

    public void SetFieldName(string value) {
        this.fieldName = value;
    }

    public bool IsReadOnly() {
        return this.readOnly;
    }

    public void SetReadOnly(bool value) {
        this.readOnly = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override DescriptorKind Kind() {
        return DescriptorKind.Field;
    }
}
