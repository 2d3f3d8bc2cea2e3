/*
 * After the inner wheel's animation ends, tells the wheel script for the current game type to show
 * the power spin from GameController. Each game type finds its wheel on the parent, except S2W,
 * which looks two levels up. Other game types do nothing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Aptitude;

public class InnerWheel : MonoBehaviour {

    void OnXAnimComplete () {
        GameController gameController = GameController.Instance;

        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TRIPLE_CHANCE:
                transform.parent.GetComponent<Wheel>().ShowPowerModeOnSpin(gameController.powerSpinValue,gameController.powerSpinMode);
                break;
            case UIManager.GameType.DOUBLE_CHANCE:
                transform.parent.GetComponent<WheelDC>().ShowPowerModeOnSpin(gameController.powerSpinValue, gameController.powerSpinMode);
                break;
            case UIManager.GameType.GameS2W:
                transform.parent.parent.GetComponent<WheelSTW>().ShowPowerModeOnSpin(gameController.powerSpinValue, gameController.powerSpinMode);
                break;
            // The JJ wheels take the mode before the value, the reverse of the other wheels.
            case UIManager.GameType.GameJJ:transform.parent.GetComponent<WheelJJ>().ShowPowerModeOnSpin(gameController.powerSpinMode,gameController.powerSpinValue);
                break;
            case UIManager.GameType.GameJJ16C:transform.parent.GetComponent<WheelJJ>().ShowPowerModeOnSpin(gameController.powerSpinMode,gameController.powerSpinValue);
                break;
            case UIManager.GameType.GameJJ52C:transform.parent.GetComponent<WheelJJ>().ShowPowerModeOnSpin(gameController.powerSpinMode,gameController.powerSpinValue);
                break;
            default:
                break;
        }
    }
}
