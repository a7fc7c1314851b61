/*
 * Lets the player choose one of three control schemes through toggles. Each toggle is paired with
 * a RectTransform that is enlarged while its toggle is on. OnEnable restores the stored choice
 * from Prefs.controlerId, and OnValueChanged writes the chosen id back. OnClickOpen switches to
 * the controls scene, and OnClickOk returns to the previous one.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiControlSettings : MonoBehaviour
{
    private static UiControlSettings instance;
    public static UiControlSettings Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<UiControlSettings>();
            }
            return instance;
        }
    }

    public Toggle joystickToggle;
    public Toggle touchJoystickToggle;
    public Toggle arrowToggle;

    public RectTransform joystickRt;
    public RectTransform touchJoystickRt;
    public RectTransform arrowRt;

    public void OnClickOpen()
    {
        AllGameSceneManager.Instance.SwitchScene(AllGameSceneManager.NameScene.CONTROLS);
    }

    public void OnClickOk()
    {
        AllGameSceneManager.Instance.BackScene();
    }

    public void OnValueChanged()
    {
        CheckValueChanded(joystickToggle, joystickRt, 0);
        CheckValueChanded(touchJoystickToggle, touchJoystickRt, 1);
        CheckValueChanded(arrowToggle, arrowRt, 2);
    }

    /// <summary>
    /// The ids passed in are 0 for joystick, 1 for touch joystick and 2 for arrows. A toggle that
    /// is on scales its element to 1.2 and stores its id. A toggle that is off resets the scale to
    /// 1 and leaves the stored id untouched.
    /// </summary>
    private void CheckValueChanded(Toggle toggle, RectTransform rt, int id)
    {
        if (toggle.isOn)
        {
            rt.localScale = new Vector3(1.2f, 1.2f, 1f);
        }
        else
        {
            rt.localScale = new Vector3(1f, 1f, 1f);
        }

        if (toggle.isOn)
        {
            Prefs.controlerId = id;
        }
    }

    public void OnEnable()
    {
        switch (Prefs.controlerId)
        {
            case 0 :
                joystickToggle.isOn = true;
                break;
            case 1:
                touchJoystickToggle.isOn = true;
                break;
            case 2:
                arrowToggle.isOn = true;
                break;
            // Any stored id outside 0 to 2 falls back to the joystick toggle.
            default:
                joystickToggle.isOn = true;
                break;
        }
    }
}
