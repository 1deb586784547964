/*
 * Writes the application version constant into its label at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiMsApplicationVersion : MonoBehaviour
{
    public Text VersionLabel;

    private void Start()
    {
        VersionLabel.text = Constants.APPLICATION_VERSION;
    }
}
