/*
 * Plays the game's sound clips on request. Callers pick a sound by an enum value, and the class
 * maps that value to a clip assigned in the inspector and plays it on one of two AudioSources.
 * Effects values go through PlayEffects, which runs a short coroutine whose switch plays the clip
 * on effectsAudioSource. Music values are played directly by PlayMusic on musicAudioSource, and
 * PlayNumberSounds picks a clip from an array by index. Other scripts reach the component through
 * the static Instance, which finds it in the scene on first use and caches it. StopSound halts
 * both sources, while Mute affects only the effects source and the separate wheel-spin source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Sounds that PlayMusic routes to musicAudioSource. Each value plays a one-shot clip; nothing
    /// here loops. Members have no explicit numbers, so their values follow declaration order, and
    /// inserting a member renumbers every later one.
    /// </summary>
    public enum Music
    {
        CHIPS_TC,
        CHIPS_DC,
        CHIPS_SW,
        CHIPS_JJ,
        CHIPS_RT,

        BUTTON_TC,
        BUTTON_DC,
        BUTTON_SW,
        BUTTON_RT,
        BUTTON_JJ,
        GRP_BUTTON_JJ,

        UNDO_TC,
        UNDO_DC,
        UNDO_JJ,
        UNDO_SW,
        UNDO_RT,
    }

    /// <summary>
    /// Sounds that PlayEffects routes to effectsAudioSource. Each member with a case in
    /// AudioEffects maps to exactly one clip field. A member with no case is still accepted and
    /// plays nothing.
    /// </summary>
    public enum Effects
    {
        LOGIN_SOUND,

        WHEEL_STOP_TC,
        BET_PLACED_TC,
        COUNTDOWN_TC,
        INFO_BTN_TC,
        GAME_BTN_TC,
        NO_MORE_BET_TC,
        PLACE_BETS_TC,
        NO_WIN_TC,
        WIN_TC,

        WHEEL_STOP_DC,
        BET_PLACED_DC,
        COUNTDOWN_DC,
        INFO_BTN_DC,
        GAME_BTN_DC,
        NO_MORE_BET_DC,
        PLACE_BETS_DC,
        NO_WIN_DC,
        WIN_DC,

        BET_PLACED_JJ,
        COUNTDOWN_JJ,
        INFO_BTN_JJ,
        GAME_BTN_JJ,
        NO_MORE_BET_JJ,
        PLACE_BETS_JJ,
        NO_WIN_JJ,
        WIN_JJ,

        BET_PLACED_SW,
        COUNTDOWN_SW,
        INFO_BTN_SW,
        GAME_BTN_SW,
        NO_MORE_BET_SW,
        PLACE_BETS_SW,
        NO_WIN_SW,
        WIN_SW,

        COUNTDOWN_RT,
        INFO_BTN_RT,
        GAME_BTN_RT,
        NO_MORE_BET_RT,
        PLACE_BETS_RT,
        NO_WIN_RT,
        WIN_RT,

        /// <summary>
        /// These play the red, black and green clip fields. They do not read the numberClips array
        /// used by PlayNumberSounds.
        /// </summary>
        GREEN, RED, BLACK,
        WHEEL_R,
        FINAL_CHANCE,
        COIN_ANIMATION,
    }

    /// <summary>
    /// A separate AudioSource that this class never starts. Its only use here is in Mute, which
    /// stops it.
    /// </summary>
    public AudioSource wheelSpinSound;

    public AudioClip wheel1Clip;

    /// <summary>
    /// The clip on this field plays for Effects.LOGIN_SOUND.
    /// </summary>
    [Space]
    public AudioClip loginBtnClip;

    // Triple Chance
    [Header("Triple Chance")]
    public AudioClip wheel2Clip;
    public AudioClip buttonClipTC;
    public AudioClip betPlacedTC;
    public AudioClip chipClipTC;
    public AudioClip countDownTC;
    public AudioClip infoPanelBtnTC;
    public AudioClip gameBtnTC;
    public AudioClip noMoreBetClipTC;
    public AudioClip placeYourBetTC;
    public AudioClip undoClipTC;
    public AudioClip wheelSpinClipTC;
    public AudioClip noWinClipTC;
    public AudioClip winClipTC;

    // Double Chance
    [Header("Double Chance")]
    public AudioClip buttonClipDC;
    public AudioClip betPlacedDC;
    public AudioClip chipClipDC;
    public AudioClip countDownDC;
    public AudioClip infoPanelBtnDC;
    public AudioClip gameBtnDC;
    public AudioClip noMoreBetClipDC;
    public AudioClip placeYourBetDC;
    public AudioClip undoClipDC;
    public AudioClip wheelSpinClipDC;
    public AudioClip noWinClipDC;
    public AudioClip winClipDC;

    // Dorlarel Joker
    [Header("Dorlarel Joker")]
    public AudioClip buttonClipJJ;
    public AudioClip betPlacedJJ;
    public AudioClip chipClipJJ;
    /// <summary>
    /// Played on musicAudioSource for Music.GRP_BUTTON_JJ. No other group has a matching enum
    /// value.
    /// </summary>
    public AudioClip grpButtonJJ;
    public AudioClip countDownJJ;
    public AudioClip gameBtnJJ;
    public AudioClip infoPanelBtnJJ;
    public AudioClip noMoreBetClipJJ;
    public AudioClip placeYourBetJJ;
    public AudioClip undoClipJJ;
    public AudioClip wheelSpinClipJJ;
    public AudioClip noWinClipJJ;
    public AudioClip winClipJJ;

    // Spin2Win
    [Header("Spin2Win")]
    public AudioClip buttonClipSW;
    public AudioClip betPlacedSW;
    public AudioClip chipClipSW;
    public AudioClip countDownSW;
    public AudioClip gameBtnSW;
    public AudioClip infoPanelBtnSW;
    public AudioClip noMoreBetClipSW;
    public AudioClip placeYourBetSW;
    public AudioClip undoClipSW;
    public AudioClip wheelSpinClipSW;
    public AudioClip noWinClipSW;
    public AudioClip winClipSW;

    // Roulette
    [Header("Roulette")]
    public AudioClip buttonClipRT;
    public AudioClip chipClipRT;
    public AudioClip gameBtnRT;
    public AudioClip infoPanelBtnRT;
    public AudioClip noMoreBetClipRT;
    public AudioClip placeYourBetRT;
    public AudioClip wheelClipRT;
    /// <summary>
    /// PlayNumberSounds indexes this array directly, so its length sets the range of valid indices.
    /// </summary>
    public AudioClip[] numberClips;
    public AudioClip red;
    public AudioClip black;
    public AudioClip green;

    /// <summary>
    /// WIN_RT and NO_WIN_RT play these two clips rather than fields with the RT suffix.
    /// </summary>
    public AudioClip  winClipR;
    public AudioClip noWinClipR;

    /// <summary>
    /// FINAL_CHANCE and COIN_ANIMATION play these clips, which are not tied to any one suffix
    /// group.
    /// </summary>
    public AudioClip finalChanceClip;
    public AudioClip coinClip;

    public AudioClip afterSpinClip;

    /// <summary>
    /// Every Effects case and PlayNumberSounds play through this source. Mute and StopSound act on
    /// it.
    /// </summary>
    public AudioSource effectsAudioSource;
    /// <summary>
    /// Every Music case plays through this source. Mute leaves it untouched; only StopSound stops
    /// it.
    /// </summary>
    public AudioSource musicAudioSource;

    /// <summary>
    /// Caches the scene instance so FindObjectOfType, which searches the whole scene, runs only
    /// when the cache is empty.
    /// </summary>
    private static AudioManager audioManager;
    public static AudioManager Instance
    {
        get
        {
            // Unity's overloaded == treats a destroyed component as null, so after the cached
            // object is destroyed the next access searches the scene again. If no AudioManager
            // exists, the property returns null.
            if (audioManager == null)
            {
                audioManager = FindObjectOfType<AudioManager>();
            }

            return audioManager;
        }
    }

    /// <summary>
    /// Unity cannot start a coroutine on an inactive GameObject, so effects play only while this
    /// object is active. Music calls do not need a coroutine.
    /// </summary>
    public void PlayEffects(Effects effects)
    {
        StartCoroutine(AudioEffects(effects));
    }

    /// <summary>
    /// StartCoroutine runs the body synchronously up to the first yield. The clip therefore starts
    /// in the same frame PlayEffects is called, and the coroutine only finishes one frame later.
    /// </summary>
    IEnumerator AudioEffects(Effects effects)
    {
        switch (effects)
        {
            case Effects.LOGIN_SOUND:
                effectsAudioSource.PlayOneShot(loginBtnClip);
                break;

            // Both wheel-stop values, this one and WHEEL_STOP_DC, play the shared wheel2Clip.
            case Effects.WHEEL_STOP_TC:
                effectsAudioSource.PlayOneShot(wheel2Clip);
                break;
            case Effects.BET_PLACED_TC:
                effectsAudioSource.PlayOneShot(betPlacedTC);
                break;
            case Effects.COUNTDOWN_TC:
                effectsAudioSource.PlayOneShot(countDownTC);
                break;
            case Effects.INFO_BTN_TC:
                effectsAudioSource.PlayOneShot(infoPanelBtnTC);
                break;
            case Effects.GAME_BTN_TC:
                effectsAudioSource.PlayOneShot(gameBtnTC);
                break;
            case Effects.NO_MORE_BET_TC:
                effectsAudioSource.PlayOneShot(noMoreBetClipTC);
                break;
            case Effects.PLACE_BETS_TC:
                effectsAudioSource.PlayOneShot(placeYourBetTC);
                break;
            case Effects.NO_WIN_TC:
                effectsAudioSource.PlayOneShot(noWinClipTC);
                break;

                case Effects.WIN_TC:
                effectsAudioSource.PlayOneShot(winClipTC);
                break;

            case Effects.WHEEL_STOP_DC:
                effectsAudioSource.PlayOneShot(wheel2Clip);
                break;
            case Effects.BET_PLACED_DC:
                effectsAudioSource.PlayOneShot(betPlacedDC);
                break;
            case Effects.COUNTDOWN_DC:
                effectsAudioSource.PlayOneShot(countDownDC);
                break;
            case Effects.INFO_BTN_DC:
                effectsAudioSource.PlayOneShot(infoPanelBtnDC);
                break;
            case Effects.GAME_BTN_DC:
                effectsAudioSource.PlayOneShot(gameBtnDC);
                break;
            case Effects.NO_MORE_BET_DC:
                effectsAudioSource.PlayOneShot(noMoreBetClipDC);
                break;
            case Effects.PLACE_BETS_DC:
                effectsAudioSource.PlayOneShot(placeYourBetDC);
                break;
            case Effects.NO_WIN_DC:
                effectsAudioSource.PlayOneShot(noWinClipDC);
                break;
            case Effects.WIN_DC:
                effectsAudioSource.PlayOneShot(winClipDC);
                break;

            case Effects.BET_PLACED_JJ:
                effectsAudioSource.PlayOneShot(betPlacedJJ);
                break;
            case Effects.COUNTDOWN_JJ:
                effectsAudioSource.PlayOneShot(countDownJJ);
                break;
            case Effects.INFO_BTN_JJ:
                effectsAudioSource.PlayOneShot(infoPanelBtnJJ);
                break;
            case Effects.GAME_BTN_JJ:
                effectsAudioSource.PlayOneShot(gameBtnJJ);
                break;
            case Effects.NO_MORE_BET_JJ:
                effectsAudioSource.PlayOneShot(noMoreBetClipJJ);
                break;
            case Effects.PLACE_BETS_JJ:
                effectsAudioSource.PlayOneShot(placeYourBetJJ);
                break;
            case Effects.NO_WIN_JJ:
                effectsAudioSource.PlayOneShot(noWinClipJJ);
                break;
            case Effects.WIN_JJ:
                effectsAudioSource.PlayOneShot(winClipJJ);
                break;

            case Effects.BET_PLACED_SW:
                effectsAudioSource.PlayOneShot(betPlacedSW);
                break;
            case Effects.COUNTDOWN_SW:
                effectsAudioSource.PlayOneShot(countDownSW);
                break;
            case Effects.INFO_BTN_SW:
                effectsAudioSource.PlayOneShot(infoPanelBtnSW);
                break;
            case Effects.GAME_BTN_SW:
                effectsAudioSource.PlayOneShot(gameBtnSW);
                break;
            case Effects.NO_MORE_BET_SW:
                effectsAudioSource.PlayOneShot(noMoreBetClipSW);
                break;
            case Effects.PLACE_BETS_SW:
                effectsAudioSource.PlayOneShot(placeYourBetSW);
                break;
            case Effects.NO_WIN_SW:
                effectsAudioSource.PlayOneShot(noWinClipSW);
                break;
            case Effects.WIN_SW:
                effectsAudioSource.PlayOneShot(winClipSW);
                break;

            case Effects.INFO_BTN_RT:
                effectsAudioSource.PlayOneShot(infoPanelBtnRT);
                break;
            case Effects.GAME_BTN_RT:
                effectsAudioSource.PlayOneShot(gameBtnRT);
                break;
            case Effects.NO_MORE_BET_RT:
                effectsAudioSource.PlayOneShot(noMoreBetClipRT);
                break;
            case Effects.PLACE_BETS_RT:
                effectsAudioSource.PlayOneShot(placeYourBetRT);
                break;
            case Effects.WIN_RT:
                effectsAudioSource.PlayOneShot(winClipR);
                break;
            case Effects.NO_WIN_RT:
                effectsAudioSource.PlayOneShot(noWinClipR);
                break;
            case Effects.RED:
                effectsAudioSource.PlayOneShot(red);
                break;
            case Effects.BLACK:
                effectsAudioSource.PlayOneShot(black);
                break;
            case Effects.GREEN:
                effectsAudioSource.PlayOneShot(green);
                break;
            // WHEEL_R plays wheelClipRT.
            case Effects.WHEEL_R:
                effectsAudioSource.PlayOneShot(wheelClipRT);
                break;

            case Effects.FINAL_CHANCE:
                effectsAudioSource.PlayOneShot(finalChanceClip);
                break;
            case Effects.COIN_ANIMATION:
                effectsAudioSource.PlayOneShot(coinClip);
                break;

        }
        // This is the only yield, so every call completes in at most two frames and no call waits
        // for a clip to finish.
        yield return null;
    }

    /// <summary>
    /// Stops both main sources so that both effects and music go quiet. wheelSpinSound is not
    /// stopped here.
    /// </summary>
    public void StopSound()
    {
        effectsAudioSource.Stop();
        musicAudioSource.Stop();
    }

    /// <summary>
    /// Plays at once without a coroutine, so it works even while this GameObject is inactive.
    /// PlayOneShot lets repeated calls overlap instead of restarting the clip.
    /// </summary>
    public void PlayMusic(Music music)
    {
        switch (music)
        {
            case Music.GRP_BUTTON_JJ:
                musicAudioSource.PlayOneShot(grpButtonJJ);
                break;
            case Music.BUTTON_TC:
                musicAudioSource.PlayOneShot(buttonClipTC);
                break;
            case Music.BUTTON_DC:
                musicAudioSource.PlayOneShot(buttonClipDC);
                break;
            case Music.BUTTON_JJ:
                musicAudioSource.PlayOneShot(buttonClipJJ);
                break;
            case Music.BUTTON_SW:
                musicAudioSource.PlayOneShot(buttonClipSW);
                break;
            case Music.BUTTON_RT:
                musicAudioSource.PlayOneShot(buttonClipRT);
                break;

            case Music.CHIPS_TC:
                musicAudioSource.PlayOneShot(chipClipTC);
                break;
            case Music.CHIPS_DC:
                musicAudioSource.PlayOneShot(chipClipDC);
                break;
            case Music.CHIPS_JJ:
                musicAudioSource.PlayOneShot(chipClipJJ);
                break;
            case Music.CHIPS_SW:
                musicAudioSource.PlayOneShot(chipClipSW);
                break;
            case Music.CHIPS_RT:
                musicAudioSource.PlayOneShot(chipClipRT);
                break;

            case Music.UNDO_TC:
                musicAudioSource.PlayOneShot(undoClipTC);
                break;
            case Music.UNDO_DC:
                musicAudioSource.PlayOneShot(undoClipDC);
                break;
            case Music.UNDO_JJ:
                musicAudioSource.PlayOneShot(undoClipJJ);
                break;
            case Music.UNDO_SW:
                musicAudioSource.PlayOneShot(undoClipSW);
                break;
            case Music.UNDO_RT:
                break;
        }
    }

    /// <summary>
    /// The index must be between 0 and numberClips.Length - 1, otherwise the array access throws
    /// IndexOutOfRangeException. For example, with 37 clips the valid indices are 0 to 36.
    /// </summary>
    public void PlayNumberSounds(int index)
    {
        effectsAudioSource.PlayOneShot(numberClips[index]);
    }

    /// <summary>
    /// Stops wheelSpinSound on every call, whatever the argument. The mute state of
    /// musicAudioSource is never changed here.
    /// </summary>
    public void Mute(bool mute)
    {
        effectsAudioSource.mute = !mute;
        wheelSpinSound.Stop();
    }
}
