/*
 * Fills a popup's title, message and button label through its three Text fields, which must all be
 * assigned; closePopUp destroys the popup's GameObject together with its children.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenericPopUp : MonoBehaviour
{
    public Text titleText;
    public Text messageText;
    public Text buttonText;

    public void setPopUp(string title, string message, string buttonLabel, string type)
    {
        titleText.text = title;
        messageText.text = message;
        buttonText.text = buttonLabel;
    }

    // The popup's one button.
    public void closePopUp()
    {
        Destroy(gameObject);
    }
}
