/*
 * Controls a centre wheel: it plays and stops wheel clips, throws a coin particle burst, and uses
 * LeanTween to animate a power-spin image around UIManager's result text. ShowPowerModeOnSpin
 * records the round's power state, which ShowPowerModeOnReset reads later to restart the pulsing
 * tweens. ShowPowerModeAfterSpin and ScalePowerModeOnSpin settle the image and text in their
 * resting positions. Awake sets UIManager.FirstGame to true, and starting a spin sets it back to
 * false.
 */
using UnityEngine;
using Aptitude;
using UnityEngine.UI;

public class WheelDC : MonoBehaviour
{
    /// <summary>
    /// Instantiated from coinPSPrefab in Awake and parented to the centre wheel, so it moves and is
    /// shown with it.
    /// </summary>
    public ParticleSystem coinPS { get; set; }
    public GameObject centerWheel;
    public Sprite[] powerValSprite;
    public Image powerSpinImg;
    public GameObject coinPSPrefab;
    private bool previousPowerSpin;
    private int previousPowerValue;


    void Awake()
    {
        // GameManager.clrAction reads FirstGame to choose SwitchDouble's flag, so a freshly loaded
        // wheel counts as the first game.
        UIManager.Instance.FirstGame = true;
        coinPS = Instantiate(coinPSPrefab).GetComponent<ParticleSystem>();
        coinPS.gameObject.SetActive(false);
        coinPS.transform.SetParent(centerWheel.transform);
        coinPS.transform.localPosition = new Vector3(0, 0, 0);
        // Placed at the wheel's centre at 0.66 of its local scale.
        coinPS.transform.localScale = new Vector3(0.66f, 0.66f, 0.66f);
    }

    public void StartCenterWheelRotation(string clip)
    {
        UIManager.Instance.FirstGame = false;
        // Children 0 and 1 of the wheel are hidden while it spins; StopCenterWheelRotation shows
        // only child 1 again.
        centerWheel.transform.GetChild(0).gameObject.SetActive(false);
        centerWheel.transform.GetChild(1).gameObject.SetActive(false);
        Animator animator = centerWheel.transform.GetComponent<Animator>();
        animator.enabled = true;
        animator.CrossFade(clip, 0);
        // Stops any pulse tween left from the previous round before the image is hidden.
        LeanTween.cancel(powerSpinImg.gameObject);
        powerSpinImg.color = new Color(255, 255, 255, 255);
        powerSpinImg.gameObject.SetActive(false);
    }

    public void StopCenterWheelRotation(string clip)
    {
        Animator animator = centerWheel.GetComponent<Animator>();
        animator.enabled = true;
        // A transition time of 0 switches to the stop clip at once instead of blending.
        animator.CrossFade(clip, 0);
        centerWheel.transform.GetChild(1).gameObject.SetActive(true);
    }

    public void Reset()
    {
    }

    public void ShowPowerModeBeforeSpin(int powerSpinValue, bool powerSpinMode)
    {
    }


    public void CancelTweens()
    {
    }

    public void ThrowCoins()
    {
        // The particle object stays active after the burst; ShowPowerModeOnReset deactivates it.
        coinPS.gameObject.SetActive(true);
        coinPS.Play();
        AudioManager.Instance.PlayEffects(AudioManager.Effects.COIN_ANIMATION);
    }

    public void ShowPowerModeAfterSpin(int powerSpinValue, bool powerSpinMode)
    {
        // Cancels the looping tweens started in ShowPowerModeOnSpin and restores the text to scale
        // 1, so it is not left part-shrunk mid-pulse.
        LeanTween.cancel(powerSpinImg.gameObject);
        LeanTween.cancel(UIManager.Instance.GetResultTxt().gameObject);
        UIManager.Instance.GetResultTxt().transform.localScale = new Vector3(1, 1, 1);
        powerSpinImg.transform.localPosition = new Vector3(0, -130, 0);
        powerSpinImg.transform.localScale = new Vector3(1, 1, 1);
        // Fades the image to full alpha over 0.1 seconds.
        LeanTween.alpha(powerSpinImg.gameObject, 1, 0.1f);

        if (!powerSpinMode)
        {
            UIManager.Instance.GetResultTxt().transform.localPosition = new Vector3(0, 45, 0);
        }else
        {
            UIManager.Instance.GetResultTxt().transform.localPosition = new Vector3(0, 45, 0);      
        }

        // With player bonus, the text sits 45 units up above the image at -130, and the image
        // appears only for a power value above 1. Without the bonus, the text returns to centre
        // and the image is hidden.
        if (GameController.Instance.playerBonus)
        {
            UIManager.Instance.GetResultTxt().transform.localPosition = new Vector3(0, 45, 0);
            if (powerSpinValue > 1)
            {
                powerSpinImg.gameObject.SetActive(true);
            }
        }
        else
        {
            UIManager.Instance.GetResultTxt().transform.localPosition = new Vector3(0, 0, 0);
            powerSpinImg.gameObject.SetActive(false);
        }
        UIManager.Instance.GetResultTxt().gameObject.SetActive(true);
    }

    public void ShowPowerModeOnReset(int powerSpinValue, bool powerSpinMode)
    {
        coinPS.gameObject.SetActive(false);
        // The decision uses the stored previousPowerSpin from the last ShowPowerModeOnSpin call
        // rather than the arguments passed here.
        if (previousPowerSpin)
        {
                powerSpinImg.transform.localPosition = new Vector3(0, -130, 0);
                powerSpinImg.transform.localScale = new Vector3(1, 1, 1);
                powerSpinImg.color = new Color(255, 255, 255, 0);
                UIManager.Instance.GetResultTxt().transform.localPosition = new Vector3(0, 0, 0);
                LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
                LeanTween.cancel(UIManager.Instance.GetResultTxt().gameObject);
                // Restarts the same endless ping-pong pulses as ShowPowerModeOnSpin: the result
                // text scales between its size and 0 every second while the image fades in and
                // out.
                LeanTween.scale(UIManager.Instance.GetResultTxt().gameObject, new Vector3(0, 0, 0), 1).setLoopPingPong(int.MaxValue);
                LeanTween.alpha(powerSpinImg.GetComponent<RectTransform>(), 1, 1).setLoopPingPong(int.MaxValue);
        }
    }

    public void ShowPowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
    {
        Debug.Log("show on spin");
        UIManager.Instance.FirstGame = false;
        previousPowerSpin = powerSpinMode;
        previousPowerValue = powerSpinValue;

        powerSpinImg.transform.localPosition = new Vector3(0, -130, 0);
        powerSpinImg.transform.localScale = new Vector3(1, 1, 1);
        // Sprites are indexed from power value 1: value 3 uses powerValSprite[2], and value 0
        // shares index 0 with value 1. A value larger than the array length throws.
        powerSpinImg.sprite = powerValSprite[powerSpinValue == 0 ? 0 : powerSpinValue - 1];
        centerWheel.transform.GetChild(0).gameObject.SetActive(false);
        // The image appears only with player bonus and a power value above 1; with the bonus on
        // and a value of 1 or less, its active state is left as it was.
        if (GameController.Instance.playerBonus) {
            if (powerSpinValue > 1) {
                powerSpinImg.gameObject.SetActive(true);
            }
        }else
        {
            powerSpinImg.gameObject.SetActive(false);
        }
        // Alpha starts at 0, so the ping-pong tween below fades it up to 1 and back down.
        powerSpinImg.color = new Color(255, 255, 255, 0);
        LeanTween.scale(UIManager.Instance.GetResultTxt().gameObject, new Vector3(0, 0, 0), 1).setLoopPingPong(int.MaxValue);
        LeanTween.alpha(powerSpinImg.GetComponent<RectTransform>(), 1, 1).setLoopPingPong(int.MaxValue);
    }

    /// <summary>
    /// Stops the image's alpha pulse and tweens it over one second to scale 1 at (0, -130), while
    /// the result text snaps to centre.
    /// </summary>
    public void ScalePowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
    {
        UIManager.Instance.GetResultTxt().transform.localPosition = new Vector3(0, 0, 0);
        LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
        LeanTween.scale(powerSpinImg.gameObject, new Vector3(1, 1, 1), 1);
        LeanTween.moveLocal(powerSpinImg.gameObject, new Vector3(0, -130, 0), 1);
    }

    void OnDestroy()
    {
        // The if uses Unity's null check, so an instance that is already destroyed is skipped;
        // this destroys the ParticleSystem component created in Awake.
        if (coinPS)
        {
            Destroy(coinPS);
        }
    }

}
