using UnityEngine;

/// <summary>
/// Base of the game's dialogs. DialogController puts a copy of the dialog on top of the screen;
/// Close takes it away again, once.
/// </summary>
public class Dialog : MonoBehaviour
{
    [HideInInspector]
    public bool isShowing;

    protected virtual void Start()
    {
        isShowing = true;
    }

    /// <summary>
    /// Also called through Invoke("Close", delay). A second call does nothing.
    /// </summary>
    public virtual void Close()
    {
        if (!isShowing)
        {
            return;
        }
        isShowing = false;
        Destroy(gameObject);
    }
}
