/// <summary>
/// The Double Chance tray: the same panel with two sections, single and double.
/// </summary>
public class ButtonControlDC : ButtonControl
{
}
