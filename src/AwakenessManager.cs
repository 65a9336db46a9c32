/*
 * Drives a 0-to-1 awakeness meter every frame. It rises in proportion to the number of active
 * alarms, capped at maxAlarmsActiveIncrement, and falls while none are active; CommonReactions
 * lowers alarmsActive when an alarm is silenced. The win screen appears once every alarm in
 * alarmList reports stopped, and the lose screen once awakeness reaches 1. The clamped value then
 * sets ambient light, camera blur, fisheye strength, the eyes animator, two HUD bars and the
 * blind. In random mode, Start shuffles the alarms and spaces their times by interval.
 */
using UnityEngine;
using System.Collections.Generic;

public class AwakenessManager : MonoBehaviour {

    [RangeAttribute(0.0f, 1.0f)]
    public float awakeness;
    public float awakenessIncremenent = 0.1f;

    public Animator eyes;
    public BarFillerColors fillerBar;
    public BarFillerColors hudEye;
    public BlindController blindController;

    public GameObject winScreen;
    public GameObject loseScreen;

    // BLUR -------------------------
    [Header("Blur")]
    public UnityStandardAssets.ImageEffects.BlurOptimized cameraBlur;
    public float startBlurSize = 10;
    public float awakeValStartBlurSize;
    public float awakeValEndBlurSize = 0.5f;
    public float endBlurSize;
    //-------------------------------
    
    // DARKNESS ---------------------
    [Space(10)]
    [Header("Darkness")]
    public float startAmbient;
    public float endAmbient = 0.1f;
    public float awakeValStartDarkness;
    public float awakeValEndDarkness = 0.6f;
    //-------------------------------
 
    // DEFORMATION ---------------------
    [Space(10)]
    [Header("Deformation")]
    public FishEyePerturbator cameraPerturbator;
    public float startDeformation = 1.5f;
    public float awakeValStartDeformation;
    public float awakeValEndDeformation = 0.6f;    
    public float endDeformation;
    //-------------------------------

    // MECHANIC ---------------------
    [Space(10)]
    [Header("Logic")]
    public List<PlaySoundAtTime> alarmList = new List<PlaySoundAtTime>();

    public int alarmsActive;
    public int maxAlarmsActiveIncrement = 3;

    public float interval = 10;
    public bool randomMode;

    //--------------------------------------------------

    // Use this for initialization
    void Start () {

        if (randomMode)
        { 
            // After the shuffle, alarms are timed interval seconds apart in the new order: with
            // interval 10, the first is at 10, the second at 20, and so on.
            Shuffle(alarmList);

            float time = 0;

            foreach (PlaySoundAtTime p in alarmList)
            {
                time += interval;
                p.SetTime(time);
            }   
        }
	}

    /// <summary>
    /// Swaps from the end of the list backwards; integer Random.Range excludes its upper bound, so
    /// k falls in 0..n-1 and never equals n.
    /// </summary>
    public void Shuffle(List<PlaySoundAtTime> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = Random.Range(0, n);
            PlaySoundAtTime value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

	// Update is called once per frame
	void Update () {

        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }


        int stoppedAlarmCount = 0; 
        for (int i = 0; i < alarmList.Count; i++)
        {
            if (alarmList[i].stopped)
                stoppedAlarmCount++;
        }

        // An empty alarmList counts as all stopped (0 == 0), so the win screen shows on the first
        // frame.
        if(stoppedAlarmCount == alarmList.Count)
        {
            winScreen.SetActive(true); 
            return;
        }

        if (awakeness >= 1.0f)
        {
            loseScreen.SetActive(true);
            return;
        }
        
        // Awakeness falls, and the calming sound plays, only while it is above zero and no alarms
        // are active; at zero with no alarms, the else branch adds nothing.
        if (awakeness > 0.0f && alarmsActive <= 0)
        {
            awakeness -= awakenessIncremenent * Time.deltaTime;
            if (!GetComponent<AudioSource>().isPlaying)
                GetComponent<AudioSource>().Play();
        }
        else
        {
            // The rate scales with active alarms capped at maxAlarmsActiveIncrement: with an
            // increment of 0.1 and 5 alarms against the default cap of 3, awakeness rises by 0.3
            // per second.
            awakeness += awakenessIncremenent * Time.deltaTime * (alarmsActive > maxAlarmsActiveIncrement ? maxAlarmsActiveIncrement : alarmsActive);
        }

        awakeness = Mathf.Clamp01(awakeness);
        
        ChangeVisionDarkState(awakeness);
        ChangeVisionBlurState(awakeness);
        ChangeDeformationState(awakeness);

        eyes.SetFloat("Awakeness", awakeness);
        fillerBar.value = awakeness;
        hudEye.value = awakeness;

        // The blind opens above half awakeness and closes at 0.5 or below.
        if(awakeness > 0.5f)
        { 
            blindController.OpenBlind();
        }
        else
        { 
            blindController.CloseBlind(); 
        }
	}

    void ChangeVisionDarkState(float value)
    {
        // This ratio is not clamped, so ambient intensity extrapolates beyond its endpoints: with
        // bounds of 0 and 0.6, awakeness 0.9 gives a ratio of 1.5. The two bounds must differ, or
        // the division leaves no finite value.
        float normalizedValue = (value - awakeValStartDarkness) / (awakeValEndDarkness - awakeValStartDarkness);

        RenderSettings.ambientIntensity = normalizedValue * (endAmbient - startAmbient) + startAmbient;
    }

    void ChangeVisionBlurState(float value)
    {
        float normalizedValue = (value - awakeValStartBlurSize) / (awakeValEndBlurSize - awakeValStartBlurSize);
        // Clamping holds blur at startBlurSize below the start bound and at endBlurSize above the
        // end bound; with sizes 10 and 0 and bounds 0 and 0.5, awakeness 0.25 gives a blur size of
        // 5.
        normalizedValue = Mathf.Clamp01(normalizedValue);

        cameraBlur.blurSize = normalizedValue * (endBlurSize - startBlurSize) + startBlurSize;  
    }

    void ChangeDeformationState(float value)
    {
        float normalizedValue = (value - awakeValStartDeformation) / (awakeValEndDeformation - awakeValStartDeformation);
        normalizedValue = Mathf.Clamp01(normalizedValue);

        // With the default bounds of 0 and 0.6 and strengths of 1.5 to 0, awakeness 0.3 normalizes
        // to 0.5 and gives a strength of 0.75.
        cameraPerturbator.strength =  normalizedValue * (endDeformation - startDeformation) + startDeformation;
    }
}
