/*
 * Animates the centre wheel and the power-spin badge around a spin. Awake creates a hidden coin
 * particle system under the centre wheel, which ThrowCoins later shows. ShowPowerModeOnSpin starts
 * endless pulsing of the result text and the badge; ScalePowerModeOnSpin and
 * ShowPowerModeAfterSpin cancel it and restore sizes and positions, and StartCenterWheelRotation
 * clears the badge fade. Badge sprites map spin value n to index n-1, with 0 using index 0.
 */
using UnityEngine;
using Aptitude;
using UnityEngine.UI;

public class WheelSTW : MonoBehaviour
{
    public GameObject centerWheel;

    public Sprite[] powerValSprite;

    public Image powerSpinImg;

    public GameObject coinPSPrefab;
    public ParticleSystem coinPS { get; set; }
    void Awake()
    {
        UIManager.Instance.FirstGame = true;
        // Created once, hidden, centred on the centre wheel and scaled to 0.66, so ThrowCoins only
        // has to show and play it.
        coinPS = GameObject.Instantiate(coinPSPrefab).GetComponent<ParticleSystem>();
        coinPS.gameObject.SetActive(false);
        coinPS.transform.SetParent(centerWheel.transform);

        coinPS.transform.localPosition = new Vector3(0, 0, 0);

        coinPS.transform.localScale = new Vector3(0.66f, 0.66f, 0.66f);
    }

    public void StartCenterWheelRotation(string clip)
    {
        UIManager.Instance.FirstGame = false;
        // Stops any pulsing left on the badge and makes it fully opaque white before the clip
        // starts.
        LeanTween.cancel(powerSpinImg.gameObject);
        powerSpinImg.color = new Color32(255, 255, 255, 255);

        centerWheel.transform.GetChild(0).gameObject.SetActive(true);

        var anim = centerWheel.transform.GetChild(0).GetComponent<Animator>();
        anim.enabled = true;
        // A zero-length cross-fade jumps straight to the named clip.
        anim.CrossFade(clip, 0);
    }

    public void StopCenterWheelRotation(string clip)
    {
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
        // Activated here because Awake leaves it inactive.
        coinPS.gameObject.SetActive(true);
        coinPS.Play();
        AudioManager.Instance.PlayEffects(AudioManager.Effects.COIN_ANIMATION);
    }

    public void ShowPowerModeAfterSpin(int powerSpinValue, bool powerSpinMode)
    {
        // Stops the result text's ping-pong scaling from ShowPowerModeOnSpin and restores its full
        // size.
        LeanTween.cancel(UIManager.Instance.GetResultTxt().gameObject);
        UIManager.Instance.GetResultTxt().transform.localScale = new Vector3(1, 1, 1);
        powerSpinImg.transform.localPosition = new Vector3(-3.5f, -70f, 0);
        powerSpinImg.transform.localScale = new Vector3(1, 1, 1);
        if (!powerSpinMode)
        {
            powerSpinImg.sprite = powerValSprite[0];
            UIManager.Instance.GetResultTxt().transform.localPosition = new Vector3(-3.5f, 40f, 0);
        }
        else
        {
            UIManager.Instance.GetResultTxt().transform.localPosition = new Vector3(-3.5f, 40f, 0);
            // Values 0 and 1 both use sprite 0; any other value n uses sprite n-1, e.g. 3 uses
            // powerValSprite[2].
            powerSpinImg.sprite = powerValSprite[powerSpinValue == 0 ? 0 : powerSpinValue - 1];
        }
        // The badge stays visible only when the player bonus is on and the spin is a power spin.
        if (GameController.Instance.playerBonus)
        {
            if (powerSpinMode)
            {
                powerSpinImg.gameObject.SetActive(true);
            }
            else
            {
                powerSpinImg.gameObject.SetActive(false);
            }
        }
        else
        {
            powerSpinImg.gameObject.SetActive(false);
            UIManager.Instance.GetResultTxt().transform.localPosition = new Vector3(-3.5f, 40f, 0);
        }
    }

    public void ShowPowerModeOnReset(int powerSpinValue, bool powerSpinMode)
    {
    }

    public void ShowPowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
    {
        UIManager.Instance.FirstGame = false;
        previousPowerSpin = powerSpinMode;
        powerSpinImg.transform.localPosition = new Vector3(-3.5f, -70f, 0);
        powerSpinImg.transform.localScale = new Vector3(1, 1, 1);
        powerSpinImg.sprite = powerValSprite[powerSpinValue == 0 ? 0 : (powerSpinValue - 1)];
        if (GameController.Instance.playerBonus)
        {
            UIManager.Instance.GetResultTxt().transform.localPosition = new Vector3(-3.5f, 40f, 0);
            powerSpinImg.gameObject.SetActive(true);
        }
        else
        {
            UIManager.Instance.GetResultTxt().transform.localPosition = new Vector3(-3.5f, 40f, 0);
            powerSpinImg.gameObject.SetActive(false);
        }
        powerSpinImg.color = new Color(255, 255, 255, 0);
        centerWheel.transform.GetChild(0).GetComponent<Animator>().StopPlayback();
        // Ping-pongs the result text between its size and zero, one second each way; int.MaxValue
        // loops keep it running until cancelled.
        LeanTween.scale(UIManager.Instance.GetResultTxt().gameObject, new Vector3(0f, 0f, 0f), 1f).setLoopPingPong(int.MaxValue);
        LeanTween.alpha(powerSpinImg.GetComponent<RectTransform>(), 1f, 1).setLoopPingPong(int.MaxValue);

        // The final visibility follows powerSpinMode alone and overrides the player-bonus choice
        // above.
        if (powerSpinMode)
        {
            powerSpinImg.gameObject.SetActive(true);
        }
        else
        {
            powerSpinImg.gameObject.SetActive(false);
        }

        if (powerSpinMode)
        {
            powerSpinImg.gameObject.SetActive(true);
        }
        else
        {
            powerSpinImg.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Holds the mode passed to the latest ShowPowerModeOnSpin call.
    /// </summary>
    bool previousPowerSpin;

    public void ScalePowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
    {
        UIManager.Instance.GetResultTxt().transform.localPosition = new Vector3(-3.5f, 40f, 0);
        powerSpinImg.sprite = powerValSprite[powerSpinValue == 0 ? 0 : (powerSpinValue - 1)];
        // Stops the badge's pulsing and grows it back to full size over one second.
        LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
        LeanTween.scale(powerSpinImg.gameObject, new Vector3(1, 1, 1), 1f);
        powerSpinImg.transform.localPosition = new Vector3(-3.5f, -70f, 0);
        // The badge ends visible only in power-spin mode.
        if (powerSpinMode)
        {
            if (powerSpinMode)
            {
                powerSpinImg.gameObject.SetActive(true);
            }
            else
            {
                powerSpinImg.gameObject.SetActive(false);
            }
        }
        else
        {
            powerSpinImg.gameObject.SetActive(false);
        }
    }
    void OnDestroy()
    {
        // The check skips the Destroy call when the particle system is already gone.
        if (coinPS)
        {
            Destroy(coinPS);
        }
    }
}
