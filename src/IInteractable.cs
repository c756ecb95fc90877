/// <summary>
/// Anything the player can act on; Interactor finds it on the object its ray hits and calls Interact
/// on the press.
/// </summary>
public interface IInteractable
{
    void Interact();
}
