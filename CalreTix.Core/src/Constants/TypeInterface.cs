namespace CalreTix.Core;

/// <summary>
/// Types of a field's interface entries (ResInterfaceModel.Type).
/// </summary>
public enum TypeInterface
{
    DocumentType,
    FileSize,
    FileType
}
