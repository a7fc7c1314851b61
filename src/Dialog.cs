using UnityEngine;

/// <summary>
/// Base of the game's dialogs. DialogController puts a copy of the dialog on top of the screen;
/// Close takes it away again.
/// </summary>
public class Dialog : MonoBehaviour
{
    protected virtual void Start()
    {
    }

    /// <summary>
    /// Also called through Invoke("Close", delay).
    /// </summary>
    public void Close()
    {
        Destroy(gameObject);
    }
}
