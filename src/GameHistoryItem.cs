/*
 * Handles a click on one game-history row by storing the row's object name as the info panel's
 * selected ticket, enabling that panel's details button and logging the name.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
[RequireComponent(typeof(Button))]

public class GameHistoryItem : MonoBehaviour
{

    public void selectButton() {
       
        string data = transform.name;
        UIManager.Instance.infoPanel.GetComponent<InfoPanel>().selectedTicket = data;
        UIManager.Instance.infoPanel.GetComponent<InfoPanel>().detailsBtn.interactable = true;
        Debug.Log(data);
        if (data != "" || data != null)
        {
            // The number is the name with its last character dropped: a 3-character name such as
            // "12a" yields 12. Lengths outside 2 to 5, or text that fails to parse, leave index at
            // 0.
            int index = 0; 
            if(data.Length == 2)
            {
                int.TryParse(data.Substring(0, 1), out index);
            }
            else if (data.Length == 3)
            {
                int.TryParse(data.Substring(0, 2), out index);
            }
            else if (data.Length == 4)
            {
                int.TryParse(data.Substring(0, 3), out index);
            }
            else if (data.Length == 5)
            {
                int.TryParse(data.Substring(0, 4), out index);
            }
        }

    }
}
