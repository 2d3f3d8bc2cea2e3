/*
 * Forwards a click on a grid cell to its controller, passing the day number shown on the cell.
 */
using UnityEngine;

public class CalendarDateItem : MonoBehaviour
{
    public CalendarController _calendarInstance;
    public void OnDateItemClick()
    {
        _calendarInstance.OnDateItemClick(gameObject.GetComponentInChildren<UnityEngine.UI.Text>().text);
    }
}
