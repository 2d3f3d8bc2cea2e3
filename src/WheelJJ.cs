/*
 * Drives the centre wheel display: its Animator states, a coin particle effect and an image
 * showing the power-spin value. The power image is picked from powerValSprite and tweened with
 * LeanTween. It is shown only while GameController reports playerBonus. CancelTweens and
 * ShowPowerModeOnReset return the image and coins to a hidden resting state.
 */
using System;
using Aptitude;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class WheelJJ : MonoBehaviour
{
    public ParticleSystem centreWheelHit { get; set; }
    public ParticleSystem coinPS { get; set; }
    public GameObject centerWheel;
    
    public GameObject coinPSPrefab;

    // wheel result related variables

    public Image powerSpinImg;
    public Sprite[] powerValSprite;

    private Animator animator;
    private bool firstRun;

    private void Awake()
    {
        animator = centerWheel.GetComponent<Animator>();
        firstRun = true;
        // The coin effect is created once, sits at the wheel centre scaled to 0.66 and stays
        // hidden until ThrowCoins.
        coinPS = Instantiate(coinPSPrefab).GetComponent<ParticleSystem>();
        coinPS.gameObject.SetActive(false);
        coinPS.transform.SetParent(centerWheel.transform);
        coinPS.transform.localPosition = new Vector3(0f, 0f, 0f);
        coinPS.transform.localScale = new Vector3(0.66f, 0.66f, 0.66f);
        animator.Play("idle");
    }

    public void StartCenterWheelRotation(string clip)
    {
        // A 0-second cross-fade switches to the clip with no blend.
        animator.CrossFade(clip, 0.0f);
    }

    public void StopCenterWheelRotation(string clip)
    {
        animator.Play(clip);
    }

    public void CancelTweens()
    {
        // Puts the image back, hidden, at the position and scale the spin tweens move it to.
        LeanTween.cancel(powerSpinImg.gameObject);
        powerSpinImg.gameObject.SetActive(false);
        powerSpinImg.transform.localPosition = new Vector3(0.0f, 10.0f, 0.0f);
        powerSpinImg.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    public void ThrowCoins()
    {
        coinPS.gameObject.SetActive(true);
        coinPS.Play();
        AudioManager.Instance.PlayEffects(AudioManager.Effects.COIN_ANIMATION);
    }

    public void ShowPowerModeBeforeSpin(int powerSpinValue, bool powerSpinMode)
    {
        powerSpinImg.gameObject.SetActive(false);
    }

    public void ShowPowerModeAfterSpin(int powerSpinValue, bool powerSpinMode)
    {
    }

    public void ShowPowerModeOnReset(int powerSpinValue, bool powerSpinMode)
    {
        UIManager.Instance.OpenPanel(false);
        coinPS.gameObject.SetActive(false);
    }

    public void ShowPowerModeOnSpin(bool powerSpinMode, int powerSpinValue)
    {
        LeanTween.cancel(powerSpinImg.rectTransform);
        if (powerSpinMode)
        {
            // Values 0 and 1 both pick sprite 0; otherwise value n picks n − 1, so 3 picks sprite
            // 2. A value above the array length throws IndexOutOfRangeException.
            powerSpinImg.sprite = powerValSprite[powerSpinValue == 0 ? 0 : powerSpinValue - 1];
        }
        else
        {
            powerSpinImg.sprite = powerValSprite[0];
        }

        LeanTween.scale(powerSpinImg.rectTransform, new Vector3(1.0f, 1.0f, 1.0f), 0.1f);
        LeanTween.moveLocalY(powerSpinImg.gameObject, 10.0f, 0.1f);
        LeanTween.alpha(powerSpinImg.gameObject, 1.0f, 0.1f);
        // The tweens run either way; only the visibility depends on the player bonus.
        if(GameController.Instance.playerBonus)
            powerSpinImg.gameObject.SetActive(true);
        else
            powerSpinImg.gameObject.SetActive(false);
    }

    private bool prevSpinMode;
    private int prevSpinValue;

    /// <summary>
    /// Same sprite choice as ShowPowerModeOnSpin, but it also stores its inputs. It moves the
    /// result panel to (0, 100) in both modes and then tweens the image over 0.3 seconds to full
    /// scale and local position (0, 10, 0).
    /// </summary>
    public void ScalePowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
    {
        prevSpinMode = powerSpinMode;
        prevSpinValue = powerSpinValue;
        LeanTween.cancel(powerSpinImg.rectTransform);
        if (powerSpinMode)
        {
            powerSpinImg.sprite = powerValSprite[powerSpinValue == 0 ? 0 : powerSpinValue - 1];
            UIManager.Instance.ResultJJ.localPosition = new Vector3(0, 100);
        }
        else
        {
            powerSpinImg.sprite = powerValSprite[0];
            UIManager.Instance.ResultJJ.localPosition = new Vector3(0, 100);
        }

        if (GameController.Instance.playerBonus)
            powerSpinImg.gameObject.SetActive(true);
        else
            powerSpinImg.gameObject.SetActive(false);

        LeanTween.cancel(powerSpinImg.rectTransform);
        powerSpinImg.color = new Color(255f, 255f, 255f, 255f);
        LeanTween.scale(powerSpinImg.GetComponent<RectTransform>(), new Vector3(1, 1, 1), 0.3f);
        LeanTween.moveLocal(powerSpinImg.gameObject, new Vector3(0f, 10f, 0f), 0.3f);
    }

    private void OnDestroy()
    {
        // The coin effect was created separately with Instantiate, so this component destroys it
        // explicitly.
        if (coinPS != null)
        {
            Destroy(coinPS.gameObject);
        }
    }
}
