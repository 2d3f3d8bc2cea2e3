/*
 * Runs the center wheel's animations, a coin particle burst and the power-spin image shown around
 * a spin. Awake creates the coin particle system from its prefab as a hidden child of centerWheel
 * at 0.66 scale and starts the idle clip. The OnSpin methods pick the power sprite and tween it
 * into place, and ShowPowerModeOnSpin also saves the mode that ShowPowerModeOnReset later uses to
 * decide whether the image stays visible. Whether the image shows after a spin depends on
 * GameController.Instance.playerBonus.
 */
using UnityEngine;
using UnityEngine.UI;
using Aptitude;

public class Wheel : MonoBehaviour
{
    public GameObject centerWheel;
    public Sprite[] powerValSprite;
    public Image powerSpinImg;
    public GameObject coinPSPrefab;
    public ParticleSystem coinPS { get; set; }
    /// <summary>
    /// Set by ShowPowerModeOnSpin and read by ShowPowerModeOnReset.
    /// </summary>
    bool prevSpinMode;
    int prevSpinValue;

    void Awake()
    {
        UIManager.Instance.FirstGame = true;
        coinPS = Instantiate(coinPSPrefab).GetComponent<ParticleSystem>();
        coinPS.gameObject.SetActive(false);
        coinPS.transform.SetParent(centerWheel.transform);
        coinPS.transform.localPosition = new Vector3(0, 0, 0);
        coinPS.transform.localScale = new Vector3(0.66f, 0.66f, 0.66f);
        centerWheel.GetComponent<Animator>().Play("WheelIdle");
    }

    public void StartCenterWheelRotation(string clip)
    {
        // Child 0 of centerWheel is hidden while the clip plays; the animator is re-enabled and
        // switched to the clip with no blend, and pending tweens on the power image and result
        // text are cancelled so they don't run during the spin.
        centerWheel.transform.GetChild(0).gameObject.SetActive(false);
        Animator animator = centerWheel.transform.GetComponent<Animator>();
        animator.enabled = true;
        animator.CrossFade(clip, 0f);
        LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
        LeanTween.cancel(UIManager.Instance.GetResultTxt().gameObject);
    }

    public void StopCenterWheelRotation(string clip)
    {
        centerWheel.transform.GetComponent<Animator>().Play("Idle");
    }

    public void CancelTweens()
    {
        powerSpinImg.gameObject.SetActive(false);
        LeanTween.cancel(powerSpinImg.gameObject);
    }

    public void ThrowCoins()
    {
        coinPS.gameObject.SetActive(true);
        coinPS.Play();
        AudioManager.Instance.PlayEffects(AudioManager.Effects.COIN_ANIMATION);
    }

    public void ShowPowerModeBeforeSpin(int powerSpinValue, bool powerSpinMode)
    {
    }

    public void ShowPowerModeAfterSpin(int powerSpinValue, bool powerSpinMode)
    {
        LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
        LeanTween.cancel(UIManager.Instance.GetResultTxt().gameObject);
        UIManager.Instance.GetResultTxt().gameObject.SetActive(true);
        UIManager.Instance.GetResultTxt().transform.localScale = new Vector3(1f, 1f, 1f);
        if (GameController.Instance.playerBonus)
        {
            powerSpinImg.gameObject.SetActive(true);
            UIManager.Instance.GetResultTxt().transform.localPosition = new Vector3(7f, 10f, 0f);
        }
        else
        {
            powerSpinImg.gameObject.SetActive(false);
            UIManager.Instance.GetResultTxt().transform.localPosition = new Vector3(7f, 10f, 0f);
        }
    }

    public void ShowPowerModeOnReset(int powerSpinValue, bool powerSpinMode)
    {
        if (prevSpinMode)
            powerSpinImg.gameObject.SetActive(true);
        else
            powerSpinImg.gameObject.SetActive(false);
    }

    public void ShowPowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
    {
        Debug.Log("showOnspin");
        prevSpinMode = powerSpinMode;
        prevSpinValue = powerSpinValue;
        LeanTween.cancel(powerSpinImg.rectTransform);
        powerSpinImg.gameObject.SetActive(false);
        if (powerSpinMode)
        {
            // A value of 0 or 1 uses sprite 0 and a value n uses sprite n-1, so powerValSprite
            // needs at least powerSpinValue entries; with the mode off, sprite 0 is always used.
            powerSpinImg.sprite = powerValSprite[powerSpinValue == 0 ? 0 : powerSpinValue - 1];
        }
        else
            powerSpinImg.sprite = powerValSprite[0];
        LeanTween.scale(powerSpinImg.rectTransform, new Vector3(1f, 1f, 1f), 0.1f);
        LeanTween.moveLocalY(powerSpinImg.gameObject, -95f, 0.1f);
        LeanTween.alpha(powerSpinImg.gameObject, 1f, 0.1f);
        // The tweens above run in both cases, but the image ends up visible only with the player
        // bonus.
        if (GameController.Instance.playerBonus)
        {
            powerSpinImg.gameObject.SetActive(true);
        }
        else
        {
            powerSpinImg.gameObject.SetActive(false);
        }
    }

    public void ScalePowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
    {
        LeanTween.cancel(powerSpinImg.rectTransform);
        if (powerSpinMode)
        {
            powerSpinImg.sprite = powerValSprite[powerSpinValue == 0 ? 0 : powerSpinValue - 1];
        }
        else
            powerSpinImg.sprite = powerValSprite[0];
        // Unlike ShowPowerModeOnSpin, this always leaves the image visible, and its tweens run
        // over 0.3 seconds.
        powerSpinImg.gameObject.SetActive(true);
        LeanTween.cancel(powerSpinImg.rectTransform);
        powerSpinImg.color = new Color(255f, 255f, 255f, 255f);
        LeanTween.scale(powerSpinImg.GetComponent<RectTransform>(), new Vector3(1f, 1f, 1f), 0.3f);
        LeanTween.moveLocal(powerSpinImg.gameObject, new Vector3(0, -95, 0), 0.3f);
    }

    /// <summary>
    /// The particle object was instantiated separately in Awake, so it is destroyed here together
    /// with the wheel.
    /// </summary>
    void OnDestroy()
    {
        if (coinPS != null)
        {
            Destroy(coinPS.gameObject);
        }
    }
}
