/// <summary>
/// Base contract giving every implementer a read-only entity kind and a settable name.
/// </summary>
public interface IEntity {
  kEntityType entityType { get; }

  string objectName { get; set; }
}
