/*
 * Plays queued intro messages one after another as an overlay window. Show creates the window from
 * a prefab under whichever GUI canvas scaler exists the first time it is called, and then adds the
 * data to a queue. Unity then runs Start as a coroutine, which takes items off the queue one at a
 * time. For each item it fades the background in, then the message, waits for the delay or a tap,
 * fades the message out and then the background, and finally marks the item Done and calls its
 * callback. Update records taps in a flag shared with Start, and once the queue is empty the
 * window destroys itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class IntroWindow : MonoBehaviour
{
    /// <summary>
    /// Background fades in first and out last, so the message fade always runs inside the time the
    /// background is visible.
    /// </summary>
    [SerializeField] private CanvasGroup _animBackground;
    [SerializeField] private CanvasGroup _animMessage;
    [SerializeField] private Text _textLabel;

    [SerializeField] private GameObject _blackBackground;
    [SerializeField] private GameObject _windowFrameBackground;

    //[메니져]---------------------------------------------------------------------
    private static IntroWindow _instance;

    /// <summary>
    /// Show adds items to this queue and Start removes them. Start checks Count again after each
    /// item, so anything enqueued while an item is playing is still shown before the window is
    /// destroyed.
    /// </summary>
    private readonly Queue<IntroData> _dataQueue = new Queue<IntroData>();
    //------------------------------------------------------------------------------

    //------------------------------------------------------------------------------
    private bool _isTapped;
    //------------------------------------------------------------------------------

    private GameObject _visibleBackground;


    #region A.Awake/B.Update/C.Start
    /// <summary>
    /// Both groups and both backgrounds start hidden, so nothing appears before Start's first
    /// fade-in.
    /// </summary>
    private void Awake()
    {
        _animBackground.alpha = 0;
        _animMessage.alpha = 0;

        _blackBackground.SetActive(false);
        _windowFrameBackground.SetActive(false);
    }

    private void Update()
    {
        if (UnityEngine.Input.GetMouseButtonUp(0))
        {
            // Only a left mouse button release sets this flag. Start clears it for each new item,
            // so a tap during that item's fade-in also ends its later wait.
            _isTapped = true;
        }
    }

    IEnumerator Start()
    {
        //[해상도에 상관없이 화면크기와 동일--!!!]
        transform.localScale = Vector3.one;
        transform.localPosition += Vector3.back * 100f;
        GetComponent<RectTransform>().sizeDelta = Vector2.zero;

        while (_dataQueue.Count > 0)
        {
            IntroData workingIntroData = _dataQueue.Dequeue();
            workingIntroData.SetState(DialogState.Processing);
            // Clears any tap left over from the previous item so that it cannot skip this item's
            // wait.
            _isTapped = false;


            _textLabel.text = workingIntroData.Message;
            ShowBackground(workingIntroData.BackgroundType);


            //[백그라운드-로딩--!!!]----------------------------------------------------
            float animTime = workingIntroData.AnimBackgroundStart;
            // If the start time is zero or less, this loop is skipped and the alpha jumps straight
            // to 1 below.
            float animTimeValue = animTime;
            while (0 < animTimeValue)
            {
                //[막힘방지-코드--!!!]
                //--------------------------------
                yield return null;
                //--------------------------------

                animTimeValue -= Time.deltaTime;
                // Stops before computing alpha so the ratio below never goes negative. The line
                // after the loop then sets the exact end value.
                if (animTimeValue <= 0)
                    break;

                // Example: with animTime 0.5 and 0.4 remaining, alpha = 1 - 0.4/0.5 = 0.2.
                float alpha = 1f - (animTimeValue / animTime);
                _animBackground.alpha = alpha;
            }
            _animBackground.alpha = 1;
            //--------------------------------------------------------------------------


            //[막힘방지-코드--!!!]---------------------------------
            yield return null;
            //-----------------------------------------------------


            //[텍스트-로딩--!!!]--------------------------------------------------------
            animTime = workingIntroData.AnimMessageStart;
            animTimeValue = animTime;
            while (0 < animTimeValue)
            {
                //[막힘방지-코드--!!!]
                //--------------------------------
                yield return null;
                //--------------------------------

                animTimeValue -= Time.deltaTime;
                if (animTimeValue <= 0)
                    break;

                float alpha = 1f - (animTimeValue / animTime);
                _animMessage.alpha = alpha;
            }
            _animMessage.alpha = 1;
            //--------------------------------------------------------------------------


            //[막힘방지-코드--!!!]---------------------------------
            yield return null;
            //-----------------------------------------------------


            //[시간대기-or-터치대기--!!!]-----------------------------------------------
            animTime = workingIntroData.Delay;
            // A Delay of zero or less means there is no timeout, so only a tap can move on to the
            // fade-out.
            if (animTime <= 0)
            {
                while (_isTapped == false)
                {
                    yield return null;
                }
            }
            else
            {
                animTimeValue = animTime;
                // Whichever comes first ends the wait: the countdown reaching zero or the tap flag
                // being set.
                while (0 < animTimeValue && _isTapped == false)
                {
                    //[막힘방지-코드--!!!]
                    //--------------------------------
                    yield return null;
                    //--------------------------------

                    animTimeValue -= Time.deltaTime;
                }
            }
            //--------------------------------------------------------------------------


            //[텍스트-로딩--!!!]--------------------------------------------------------
            animTime = workingIntroData.AnimMessageEnd;
            animTimeValue = animTime;
            while (0 < animTimeValue)
            {
                //[막힘방지-코드--!!!]
                //--------------------------------
                yield return null;
                //--------------------------------

                animTimeValue -= Time.deltaTime;
                if (animTimeValue <= 0)
                    break;

                // Fade-out mirrors the fade-in. Example: with 0.1 left of 0.2, alpha = 0.5.
                float alpha = animTimeValue / animTime;
                _animMessage.alpha = alpha;
            }
            _animMessage.alpha = 0;
            //--------------------------------------------------------------------------


            //[막힘방지-코드--!!!]---------------------------------
            yield return null;
            //-----------------------------------------------------


            //[백그라운드-로딩--!!!]----------------------------------------------------
            animTime = workingIntroData.AnimBackgroundEnd;
            animTimeValue = animTime;
            while (0 < animTimeValue)
            {
                //[막힘방지-코드--!!!]
                //--------------------------------
                yield return null;
                //--------------------------------

                animTimeValue -= Time.deltaTime;
                if (animTimeValue <= 0)
                    break;

                float alpha = animTimeValue / animTime;
                _animBackground.alpha = alpha;
            }
            _animBackground.alpha = 0;
            //--------------------------------------------------------------------------


            //[막힘방지-코드--!!!]---------------------------------
            yield return null;
            //-----------------------------------------------------


            workingIntroData.SetState(DialogState.Done);
            // Called only after both groups are back at alpha 0. If the callback calls Show, the
            // new item is picked up because the while loop checks the queue again.
            workingIntroData.DoneCallback();
        }

        // Runs only once the queue is empty and receives the static reference by ref. A later Show
        // builds a new window whenever _instance reads null.
        Tool.Builder.DetachAndDestroyGo(ref _instance);
    }
    #endregion


    #region QueueControl
    //[메니져]-----------------------------------------
    public static IntroWindow Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Adds a message to the queue. A window that already exists is reused, so messages play in the
    /// order they were added.
    /// </summary>
    public static void Show(IntroData data)
    {
        //[최초-생성-시--!!!]
        //-----------------------------------------
        if (_instance == null)
        {
            GameObject prefab = Resources.Load<GameObject>("Prefabs/GuiIntroWindow");
            // GuiBs's canvas scaler is preferred and GuiMs is the fallback. If neither exists,
            // Show logs and throws before anything is added to the queue.
            if (GuiBs.Instance != null)
            {
                _instance = Tool.Builder.CreateChild(GuiBs.Instance.CanvasScaler.transform, prefab).GetComponent<IntroWindow>();
            }
            else if (GuiMs.Instance != null)
            {
                _instance = Tool.Builder.CreateChild(GuiMs.Instance.CanvasScaler.transform, prefab).GetComponent<IntroWindow>();
            }
            else
            {
                LogUtils.Wtf("Not created instance, to get the CanvasScaler");
                throw new ArgumentNullException();
            }
        }


        _instance._dataQueue.Enqueue(data);
    }
    //------------------------------------------------
    #endregion


    /// <summary>
    /// 백그라운드 종류
    /// </summary>
    private void ShowBackground(IntroType type)
    {
        //[이전-팝업-끄기--!!!]
        //------------------------------------
        if (_visibleBackground != null)
        {
            // Hides the previous item's background so that only one of the two backgrounds is
            // active at a time.
            _visibleBackground.SetActive(false);
        }
        //------------------------------------

        //[새-팝업으로-변경--!!!]
        //------------------------------------------------
        if (type == IntroType.Black)
        {
            _visibleBackground = _blackBackground;
        }       
        else if (type == IntroType.WindowFrameBackground)
        {
            _visibleBackground = _windowFrameBackground;
        }        
        else
        {
            // An unknown type only logs, and the next line re-enables whatever _visibleBackground
            // already held.
            LogUtils.Wtf(type + " does not exist");
        }

        _visibleBackground.SetActive(true);
        //------------------------------------------------
    }
}
