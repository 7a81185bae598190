/*
 * Runs a countdown to a collectable bonus and shows it as an hh:mm:ss label, a filling bar and a
 * formatted amount. BonusTime is the entry point: zero or less remaining makes the bonus
 * collectable at once, otherwise it seeds _time and starts the timer. Update then counts _time
 * down about once a second. At zero it starts TimerFinished, which after 0.7 s runs AnimateCollect
 * to step the animator, mark the bonus collectable and enable the DailyReward collect button.
 */
using UnityEngine;
using System.Collections;

public class FirstSceneBonus : MonoBehaviour
{
    public Transform TimerBarParent;

    public TextMesh timeOfTheBonus_hours;
    public TextMesh timeOfTheBonus_minutes;
    public TextMesh timeOfTheBonus_seconds;

    public TextMesh timeOfTheBonus_hours_1;
    public TextMesh timeOfTheBonus_minutes_1;
    public TextMesh timeOfTheBonus_seconds_1;

    public TextMesh timeOfTheBonus;
    public GameObject timeOfTheBonusParent;

    public GameObject CollectBonusObj;
    public GameObject BonusCounterObj;

    private bool _timerActive = false;
    private bool _barScaleSet = false;

    //(sate i minute imaju po 2 instance za svaku...zarad animacije)

    public TextMesh BonusAmountText;
    
    /// <summary>
    /// Time.time of the last tick; Update decrements _time only after more than one second has
    /// passed since it.
    /// </summary>
    float t;

    long _time;

    bool BonusCollectable = false;

    //the animation element - for animations
    public Transform BonusButtonAnim;

    /// <summary>
    /// Full countdown length used by SetBarScale as the divisor; BonusTime replaces it with
    /// secondsTotal.
    /// </summary>
    long _bonusTotalTimeForScale = 14400;
	
    public bool IsBonusClickable()
    {
        return BonusCollectable;
    }

    void Start()
    {
    }

    void Update()
    {
        if (_timerActive)
        {
            // The strict > 1 and the reset of t mean at most one decrement per frame, with each
            // tick lasting slightly over a second.
            if (Time.time - t > 1)
            {
                _time--;
                t = Time.time;

                SetBarScale(_time);
                SetTimeText(_time);
            }

            if (_time <= 0)
            {              
                _timerActive = false;
                StopCoroutine("TimerFinished");
                StartCoroutine("TimerFinished");
            }
        }
    }

    public void BonusTime(long secondsUntil, long secondsTotal, long amount)
    {
        // The amount is shown in hundredths: 12345 becomes "123.45", 1234567 becomes "12,345.67"
        // once the text is longer than 6, and 5 becomes "05" then ".05". Only one comma is ever
        // inserted.
        string BonusText = amount.ToString("00");

        BonusText = BonusText.Insert(BonusText.Length - 2, ".");
        if (BonusText.Length > 6)
        {
            BonusText = BonusText.Insert(BonusText.Length - 6, ",");
        }

        BonusAmountText.text = BonusText.ToString();

        if (secondsUntil <= 0)
        {
            BonusCollectable = true;
            ActivateCollectBonus();
        }
        else
        {
            BonusCollectable = false;
            SetBarScale(secondsUntil, secondsTotal);
            SetTimeText(secondsUntil);
            ActivateBonusTimer();
            _time = secondsUntil;
        }
    }

    void SetTimeText(long seconds)
    {
        long h, m;
        long s = 0;

        h = seconds / 3600;
        m = (seconds - h * 3600) / 60;
        // For 3725: h = 1, m = (3725 - 3600) / 60 = 2, s = 3725 - 3720 = 5, giving "01:02:05".
        s = seconds - (m * 60 + h * 3600);

        string hID, mID;
        string sID = "";

        hID = h < 10 ? "0" + h.ToString() : h.ToString();
        mID = m < 10 ? "0" + m.ToString() : m.ToString();
        sID = s < 10 ? "0" + s.ToString() : s.ToString();

        timeOfTheBonus.text = hID + ":" + mID + ":" + sID;

        if (!timeOfTheBonusParent.activeInHierarchy)
            timeOfTheBonusParent.SetActive(true);
    }

    public void ActivateBonusTimer()
    {
        StopCoroutine("AnimateCollect");

        BonusButtonAnim.GetComponent<Animator>().SetInteger("param", 0);

        CollectBonusObj.SetActive(false);
        BonusCounterObj.SetActive(true);
        // Update measures ticks with Time.time, which stops advancing at time scale 0, so
        // resetting the scale keeps the countdown running.
        Time.timeScale = 1;

        t = Time.time;
        
        _timerActive = true;
    }

    public void ActivateCollectBonus()
    {
        StopCoroutine("AnimateCollect");

        BonusButtonAnim.GetComponent<Animator>().SetInteger("param", 2);

        CollectBonusObj.SetActive(true);
        BonusCounterObj.SetActive(false);

        _timerActive = false;
    }

    void SetBarScale(long seconds, long totalseconds)
    {
        _bonusTotalTimeForScale = totalseconds;
        SetBarScale(seconds);
    }

    void SetBarScale(long seconds)
    {
        // 3600 seconds left of 14400 gives an x scale of 0.75, so the bar grows as time runs out
        // and is full at zero.
        TimerBarParent.localScale = new Vector3(1 - (float)seconds / _bonusTotalTimeForScale, TimerBarParent.localScale.y, TimerBarParent.localScale.z);
    }

    IEnumerator TimerFinished()
    {
        yield return new WaitForSeconds(.7f);
        StopCoroutine("AnimateCollect");
        StartCoroutine("AnimateCollect", true);
    }

    //Animates collect
    IEnumerator AnimateCollect(bool t)
    {
        // Sets param to 1, then after one second to 2, the same value ActivateCollectBonus uses
        // for the collect state.
        BonusButtonAnim.GetComponent<Animator>().SetInteger("param", 1);
        yield return new WaitForSeconds(1f);
        BonusButtonAnim.GetComponent<Animator>().SetInteger("param", 2);
        BonusCollectable = true;

        if(GameObject.Find("DailyReward") != null)
            GameObject.Find("DailyReward").GetComponent<DailyRewardDialog>().ActivateCollectButton();
    }
}
