/*
 * Runs a month-view date picker. Start clones one template cell into a seven-column grid of 42
 * cells, and CreateCalendar fills those cells with the day numbers of the month held in _dateTime.
 * The year and month buttons shift _dateTime and redraw the grid. ShowCalendar toggles the panel
 * and remembers which Text to write into. OnDateItemClick, called from each cell's
 * CalendarDateItem, writes the picked day there and stores it in date, as whole milliseconds since
 * the Unix epoch, and in dateM, as day/month/year.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class CalendarController : MonoBehaviour
{
    public GameObject _calendarPanel;
    public Text _yearNumText; 
    public Text _monthNumText;
    public Text _currentDate;
    public GameObject _item;

    /// <summary>
    /// Holds all 42 cells, with the template first. CreateCalendar indexes it from 0 to 41, so its
    /// count must match _totalDateNum.
    /// </summary>
    public List<GameObject> _dateItems = new List<GameObject>();

    private const int _totalDateNum = 42;
    private DateTime _dateTime;

    public static CalendarController _calendarInstance;

    /// <summary>
    /// Set by ShowCalendar when it opens the panel. It must be set before any cell is clicked,
    /// because OnDateItemClick writes into it.
    /// </summary>
    private Text _target;
    public string date;
    public string dateM;

    void Start()
    {
        _calendarInstance = this;

        Vector3 itemPos = _item.transform.localPosition;

        _dateItems.Clear();
        _dateItems.Add(_item);

        System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        // DateTime subtraction ignores Kind and compares ticks only. The result therefore counts
        // from the epoch to local midnight of today's date, with no time zone shift.
        var sinceEpoch = (new System.DateTime(System.DateTime.Now.Year,System.DateTime.Now.Month,System.DateTime.Now.Day) - epochStart);

        // The "####" format prints the whole number without group separators. For example, one day
        // after the epoch gives 86400000.
        date = sinceEpoch.TotalMilliseconds.ToString("####");
        dateM = System.DateTime.Now.Day + "/" + System.DateTime.Now.Month + "/" + System.DateTime.Now.Year;

        _item.GetComponent<CalendarDateItem>()._calendarInstance = this;

        for (int i = 1; i < _totalDateNum; i++)
        {
            GameObject instantiateItem = Instantiate(_item);
            instantiateItem.name = "Item" + (i + 1).ToString();
            instantiateItem.transform.SetParent(_item.transform.parent);
            instantiateItem.transform.localScale = Vector3.one;
            instantiateItem.transform.localRotation = Quaternion.identity;
            // Cells are laid out in row-major order: cell i sits at column i % 7 and row i / 7, 55
            // units apart. For example, i = 9 lands at column 2, row 1, offset (110, -55) from the
            // template.
            instantiateItem.transform.localPosition = new Vector3((i % 7) * 55 + itemPos.x, itemPos.y - (i / 7) * 55, itemPos.z);

            instantiateItem.GetComponent<CalendarDateItem>()._calendarInstance = this;

            _dateItems.Add(instantiateItem);
        }

        _dateTime = System.DateTime.Now;
        _currentDate.text = _dateTime.Day+ "/" + _dateTime.Month + "/" + _dateTime.Year;

        dateM = _dateTime.Day + "/" + _dateTime.Month + "/" + _dateTime.Year;

        CreateCalendar();

        // The grid is built before the panel is hidden, so every cell exists when ShowCalendar
        // first opens it.
        _calendarPanel.SetActive(false);
    }

    void OnEnable()
    {
        System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        var sinceEpoch = (new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day) - epochStart);

        date = sinceEpoch.TotalMilliseconds.ToString("####");
    }
    void CreateCalendar()
    {
        // Steps back to day 1 of the shown month and keeps the time of day of _dateTime.
        DateTime firstDayOfMonth = _dateTime.AddDays(-(_dateTime.Day - 1));
        // Sunday maps to 0, so weekday is the column of day 1 in a week that starts on Sunday.
        int weekday = GetDays(firstDayOfMonth.DayOfWeek);

        int dayCount = 0;
        for (int i = 0; i < _totalDateNum; i++)
        {
            _dateItems[i].SetActive(false);
            // Cells before weekday stay hidden. After that, cells are filled until adding dayCount
            // reaches the next month. For example, a 30-day month starting on Wednesday fills
            // cells 3 to 32.
            if (i >= weekday)
            {
                if (firstDayOfMonth.AddDays(dayCount).Month == firstDayOfMonth.Month)
                {
                    _dateItems[i].SetActive(true);
                    _dateItems[i].GetComponentInChildren<Text>().text = (dayCount + 1).ToString();
                    dayCount++;
                }
            }
        }

        _yearNumText.text = _dateTime.Year.ToString();
        _monthNumText.text = _dateTime.Month.ToString();
    }

    int GetDays(DayOfWeek day)
    {
        switch (day)
        {
            case DayOfWeek.Monday:
                return 1;
            case DayOfWeek.Tuesday:
                return 2;
            case DayOfWeek.Wednesday:
                return 3;
            case DayOfWeek.Thursday:
                return 4;
            case DayOfWeek.Friday:
                return 5;
            case DayOfWeek.Saturday:
                return 6;
            case DayOfWeek.Sunday:
                return 0;
            default:
                return 0;
        }
    }

    public void YearPrev()
    {
        _dateTime = _dateTime.AddYears(-1);
        CreateCalendar();
    }

    public void YearNext()
    {
        _dateTime = _dateTime.AddYears(1);
        CreateCalendar();
    }

    /// <summary>
    /// AddMonths clamps the day to the end of the month, so 31 March becomes 28 or 29 February.
    /// CreateCalendar uses only the month and year, so the clamped day does not matter.
    /// </summary>
    public void MonthPrev()
    {
        _dateTime = _dateTime.AddMonths(-1);
        CreateCalendar();
    }

    public void MonthNext()
    {
        _dateTime = _dateTime.AddMonths(1);
        CreateCalendar();
    }

    /// <summary>
    /// A call while the panel is open only closes it and keeps the previous _target.
    /// </summary>
    public void ShowCalendar(Text target)
    {
        if (_calendarPanel.activeSelf) {
            Debug.Log("not active");     
            _calendarPanel.SetActive(false);
            return;
        }

        Debug.Log("active");
        _calendarPanel.SetActive(true);
        _target = target;
    }
    /// <summary>
    /// TryParse leaves 0 in i when the text is not a number.
    /// </summary>
    int ParseInt(string data)
    {
        int i;
        Int32.TryParse(data, out i);
        return i;
    }

    /// <summary>
    /// Uses the current time of day instead of midnight, so date here includes the milliseconds
    /// elapsed since midnight.
    /// </summary>
    public void Reset()
    {
        var now = System.DateTime.Now;
        _currentDate.text = now.Day + "/" + now.Month + "/" + now.Year;

        System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        var sinceEpoch = (now - epochStart);

        date = sinceEpoch.TotalMilliseconds.ToString("####");
    }
    public void OnDateItemClick(string day)
    {
        System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        // The picked date is built from the displayed year and month texts plus the clicked cell's
        // label, so those texts decide which month is picked.
        var sinceEpoch = (new System.DateTime(ParseInt(_yearNumText.text), ParseInt(_monthNumText.text),ParseInt(day) ) - epochStart);

        Debug.Log(sinceEpoch.TotalMilliseconds.ToString("####"));

        date = sinceEpoch.TotalMilliseconds.ToString("####");
        dateM = day + "/" + _monthNumText.text + "/" +_yearNumText.text ;

        _target.text = day + "/" + _monthNumText.text + "/" + _yearNumText.text;
        _calendarPanel.SetActive(false);
    }
}
