/*
 * Drives a pre-game flow of full-screen panels. At Start it shows the resource screen with its
 * start button, and that button loads the "logo" scene asynchronously. A second path runs through
 * the ShowBaRongBaChi coroutine: it shows a notice panel, then either jumps to "logo" or plays a
 * click-through set of story sprites that cross-fade with DOTween and end on the resource screen.
 * The fake progress bars chain tweens, and each tween's completion pulls the next RandomLoad entry
 * from a getter that alternates between a progress list and a delay list through the shared state
 * field. Timer instances only stamp realtime start and end around each stage.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using System;

public class StoryControl02 : MonoBehaviour
{

    public GameObject baRongBaChi;

    //八荣八耻显示时间
    [Header("八荣八耻显示时间")]
    public float baRongTime = 2f;


    public GameObject LoadProcessObj;
    public GameObject LoadResObj;
    public Image LoadProcess;
    public Transform LoadImage;
    //旋转速度

    [Header("旋转速度")]
    public float RotateSpeed = 100f;

    public GameObject Btn_start;
    public Text LoadText;

    //模拟加载的进度
    [Header("模拟加载的进度")]
    public List<RandomLoad> loadProcessList;

    //模拟延迟的时间
    [Header("模拟延迟的时间")]
    public List<RandomLoad> delayTimeList;

    //加载资源的提示
    Timer a_timer = new Timer();
    [Header("加载资源的提示")]
    public List<string> LoadTipsList;
    /// <summary>
    /// Counts how often a progress sequence has run out of entries. The finish branch in
    /// SimulateLoad and SimulateLoad02 acts only once this reaches the tip list count, so with one
    /// tip the first run-out finishes.
    /// </summary>
    int _curTipIndex = 0;
    public Text Loadtip;


    //状态机，记录当前读取下一份数据在延迟和读取资源之间
    int state; //0:等待读取下一份数据,        1:等待读取资源


    //剧情

    public GameObject StoryLineObj;

    /// <summary>
    /// Index into StorySprites of the image on screen. It starts at 0, and ClickStoryBtn advances
    /// it before checking for the end.
    /// </summary>
    int _curStoryIndex;


    //显示出来的时间

    [Header("显示出来的时间")]
    public float showTime = 0.5f;

    //隐去的时间
    [Header("隐去的时间")]
    public float hideTime = 0.5f;

    //剧情按钮失效时间
    [Header("剧情按钮失效时间")]
    public float storyInvalidTime = 2f;

    [Header("Story")]
    public Image StorySprite;

    //要显示的剧情图片
    [Header("要显示的剧情图片")]
    public List<Sprite> StorySprites;

    //加载提示界面
    public GameObject LoadTipObj;

    /// <summary>
    /// b_timer brackets the story sequence, c_timer the loading stage, d_timer the wait on the
    /// start button and f_timer the notice panel.
    /// </summary>
    Timer b_timer = new Timer();

    //模拟加载的进度
    [Header("模拟加载的进度")]
    public List<RandomLoad> loadProcessList02;

    //模拟延迟的时间
    [Header("模拟延迟的时间")]
    public List<RandomLoad> delayTimeList02;

    //加载资源的提示
    Timer c_timer = new Timer();
    Timer d_timer = new Timer();
    Timer f_timer = new Timer();
    [Header("加载资源的提示")]
    public List<string> LoadTipsList02;
    public Image LoadProcess02;
    public Text LoadTipText02;
    public Text LoadProcessText02;

    void Awake()
    {
        // Awake runs before any Start, so the SDK init call is issued before the resource screen
        // appears.
        MyAdAndPayTool.InitSdk();

    }

    // Use this for initialization
    void Start()
    {
        ShowLoadRes();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 显示八荣八耻界面
    /// </summary>
    IEnumerator ShowBaRongBaChi()
    {
        // Activates the notice panel and waits baRongTime seconds of scaled time. Then it checks
        // the saved "openallmodes" flag, which is 0 when absent: 1 loads "logo" directly, and any
        // other value hides the panel and starts the story.
        baRongBaChi.SetActive(true);
        f_timer.Start();
        yield return new WaitForSeconds(baRongTime);
        if (PlayerPrefs.GetInt("openallmodes", 0) == 1)
        {
            Application.LoadLevelAsync("logo");
        }
        else
        {
            HideBaRongBaChi();
            PlayVideo();
        }

    }

    /// <summary>
    /// 隐去八荣八耻界面
    /// </summary>
    void HideBaRongBaChi()
    {
        baRongBaChi.SetActive(false);
        f_timer.End();
    }

    /// <summary>
    /// 显示加载资源界面
    /// </summary>
    void ShowLoadRes(bool isTrue = true)
    {
        // Opens the resource panel in its ready state, with the progress bar hidden and the start
        // button shown.
        LoadResObj.SetActive(true);
        LoadProcessObj.SetActive(false);
        Btn_start.SetActive(true);
    }

    /// <summary>
    /// 隐去加载资源界面
    /// </summary>
    void HideLoadRes()
    {
        LoadResObj.SetActive(false);
    }

    public void ClickStartBtn()
    {
        d_timer.End();
        //开始游戏
        Application.LoadLevelAsync("logo");
    }

    /// <summary>
    /// 模拟加载的过程
    /// </summary>
    void SimulateLoad(RandomLoad randomLoad)
    {
        // An entry with addProcess of zero or less is a pause: the tween runs from the current
        // fill to the same fill over duration, so the bar holds still. For example, duration 1.5
        // waits 1.5 seconds before the next entry.
        if (randomLoad.addProcess <= 0)
        {
            float tProcess = randomLoad.duration;
            DOTween.To(() => { return LoadProcess.fillAmount; }, (x) =>
            {
                LoadProcess.fillAmount = x;
                LoadText.text = (x * 100).ToString("f2") + "%";
            }, LoadProcess.fillAmount, tProcess)
            .OnComplete(() =>
            {
                // The next step is chained from the completion callback rather than a loop, so
                // each entry starts only after the previous tween ends. A null from GetData means
                // the sequence is over and the finish check runs.
                RandomLoad data = GetData();
                if (data != null) SimulateLoad(data); else
                {
                    _curTipIndex += 1;
                    if (_curTipIndex >= LoadTipsList.Count)
                    {
                        // Finish state: hide the bar, show the start button, close the loading
                        // timer and start timing the wait on the button.
                        LoadProcessObj.SetActive(false);
                        Btn_start.SetActive(true);
                        c_timer.End();
                        d_timer.Start();
                    }

                }

            });

        }
        else
        {

            // Progress entries add to the current fill rather than set it. For example, fill 0.30
            // plus addProcess 0.25 tweens to 0.55 over duration, and the f2 format makes the label
            // read "55.00%".
            float addProcess = LoadProcess.fillAmount + randomLoad.addProcess;
            float tAddProcess = randomLoad.duration;

            DOTween.To(() => { return LoadProcess.fillAmount; }, (x) =>
            {
                LoadProcess.fillAmount = x;
                LoadText.text = (x * 100).ToString("f2") + "%";
                // The tip is reassigned on every tween update, so an entry's tips string shows
                // while its progress runs. Pause entries leave the previous tip in place.
                Loadtip.text = randomLoad.tips;
            }, addProcess, tAddProcess)
            .OnComplete(() =>
            {
                RandomLoad data = GetData();
                if (data != null)
                {
                    SimulateLoad(data);
                }
                else
                {
                    _curTipIndex += 1;
                    if (_curTipIndex >= LoadTipsList.Count)
                    {
                        LoadProcessObj.SetActive(false);
                        Btn_start.SetActive(true);
                        c_timer.End();
                        d_timer.Start();
                    }
                }
            });
        }
    }


    /// <summary>
    /// 从两个List中交替读取数据
    /// </summary>
    /// <returns></returns>
    RandomLoad GetData()
    {
        // state 1 means a delay entry is due next and state 0 a progress entry. If the preferred
        // list is empty the other list is used, and the state flips either way. Entries are
        // removed from the front, so each list plays once. From state 0 with progress [P1, P2] and
        // delay [D1], the calls return P1, D1, P2, then null.
        if (state == 1)
        {
            if (delayTimeList.Count > 0)
            {
                int index = 0;
                RandomLoad data = delayTimeList[index];
                delayTimeList.RemoveAt(index);
                state = 0;
                return data;
            }
            else
            {
                if (loadProcessList.Count > 0)
                {
                    int index = 0;
                    RandomLoad data = loadProcessList[index];
                    loadProcessList.RemoveAt(index);
                    state = 0;
                    return data;
                }
                else
                {
                    return null;
                }
            }
        }
        else
        {
            if (loadProcessList.Count > 0)
            {
                int index = 0;
                RandomLoad data = loadProcessList[index];
                loadProcessList.RemoveAt(index);
                state = 1;
                return data;
            }
            else
            {
                if (delayTimeList.Count > 0)
                {
                    int index = 0;
                    RandomLoad data = delayTimeList[index];
                    delayTimeList.RemoveAt(index);
                    state = 1;
                    return data;
                }
                else
                {
                    return null;
                }
            }
        }
    }

    /// <summary>
    /// 点击剧情按钮    
    /// </summary>
    public void ClickStoryBtn()
    {

        //显示下一段剧情
        _curStoryIndex++;
        // Past the last sprite, the story closes and the resource screen opens. Otherwise the
        // image fades to alpha 0 over hideTime, and the callback shows the sprite at
        // _curStoryIndex as read when the fade ends.
        if (_curStoryIndex >= StorySprites.Count)
        {
            HideStoryLine();
            b_timer.End();
            //显示资源加载界面
            c_timer.Start();
            ShowLoadRes(true);
        }
        else
        {
            DOTween.To(() => { return StorySprite.color.a; }, (x) =>
            {
                StorySprite.color = new Color(1, 1, 1, x);
            }, 0, hideTime).OnComplete(() =>
            {
                ShowStory(_curStoryIndex);
            });
        }
        // This runs on both branches, so every click locks the story button for storyInvalidTime
        // seconds.
        StartCoroutine(StoryBtnDelay());
    }

    /// <summary>
    /// 显示剧情
    /// </summary>
    void ShowStoryLine()
    {
        // Opens the story panel at the current index, locks the button for the first image and
        // starts the story timer.
        StoryLineObj.SetActive(true);
        ShowStory(_curStoryIndex);
        StartCoroutine(StoryBtnDelay());
        b_timer.Start();
    }

    /// <summary>
    /// 显示剧情
    /// </summary>
    /// <param name="index">剧情图片下标</param>
    void ShowStory(int index)
    {
        // Swaps the sprite, then tweens alpha from its current value to 1 over showTime. The
        // colour is rebuilt as white, so any tint on the Image is replaced.
        StorySprite.sprite = StorySprites[index];

        DOTween.To(() => { return StorySprite.color.a; }, (x) =>
        {
            StorySprite.color = new Color(1, 1, 1, x);
        }, 1, showTime);
    }

    /// <summary>
    /// 剧情按钮失效时间
    /// </summary>
    IEnumerator StoryBtnDelay()
    {
        // Disables the Button component rather than the GameObject, so the image stays visible but
        // ignores clicks until the wait ends.
        StorySprite.GetComponent<Button>().enabled = false;

        yield return new WaitForSeconds(storyInvalidTime);

        StorySprite.GetComponent<Button>().enabled = true;
    }

    /// <summary>
    /// 隐去剧情
    /// </summary>
    void HideStoryLine()
    {
        StoryLineObj.SetActive(false);
    }

    /// <summary>
    /// 显示加载提示界面
    /// </summary>
    void ShowLoadTip()
    {
        LoadTipObj.SetActive(true);
        // Resets the second bar to empty and state to 0 so GetData02 begins with a progress entry.
        LoadProcess02.fillAmount = 0;

        state = 0;
        // Random.Range with ints excludes the upper bound, so the pick is 0 to num-1. An empty
        // list leaves the text unchanged.
        int num = LoadTipsList02.Count;
        if (num > 0)
        {
            //随机抽取一条提示
            LoadTipText02.text = LoadTipsList02[UnityEngine.Random.Range(0, num)];
        }

        RandomLoad data = GetData02();

        if (data != null)
            SimulateLoad02(data);

        c_timer.Start();

    }

    /// <summary>
    /// 模拟加载的过程
    /// </summary>
    void SimulateLoad02(RandomLoad randomLoad)
    {



        // Uses the same pause and progress rules as SimulateLoad, applied to the second bar and
        // labels. When GetData02 runs dry and the counter check passes, the "logo" scene is loaded
        // and the loading timer closed.
        if (randomLoad.addProcess <= 0)
        {
            float tProcess = randomLoad.duration;
            DOTween.To(() => { return LoadProcess02.fillAmount; }, (x) =>
            {
                LoadProcess02.fillAmount = x;
                LoadProcessText02.text = (x * 100).ToString("f2") + "%";
            }, LoadProcess02.fillAmount, tProcess)
            .OnComplete(() =>
            {
                RandomLoad data = GetData02();
                if (data != null)
                    SimulateLoad02(data);
                else
                {
                    _curTipIndex += 1;
                    if (_curTipIndex >= LoadTipsList.Count)
                    {
                        // 加载逻辑场景
                        Application.LoadLevelAsync("logo");
                        c_timer.End();
                    }
                }
            });

        }
        else
        {

            float addProcess = LoadProcess02.fillAmount + randomLoad.addProcess;
            float tAddProcess = randomLoad.duration;

            DOTween.To(() => { return LoadProcess02.fillAmount; }, (x) =>
            {
                LoadProcess02.fillAmount = x;
                LoadProcessText02.text = (x * 100).ToString("f2") + "%";
                LoadTipText02.text = randomLoad.tips;
            }, addProcess, tAddProcess)
            .OnComplete(() =>
            {
                RandomLoad data = GetData02();
                if (data != null)
                    SimulateLoad02(data);
                else
                {
                    _curTipIndex += 1;
                    if (_curTipIndex >= LoadTipsList.Count)
                    {
                        // 加载逻辑场景
                        Application.LoadLevelAsync("logo");
                        c_timer.End();
                    }
                }
            });
        }
    }

    /// <summary>
    /// 隐去加载提示界面
    /// </summary>
    void HideLoadTip()
    {
        LoadTipObj.SetActive(false);
    }

    /// <summary>
    /// 从两个List中交替读取数据
    /// </summary>
    /// <returns></returns>
    RandomLoad GetData02()
    {

        // Uses the same alternation as GetData over the 02 lists. It shares the state field, which
        // ShowLoadTip resets to 0 before the first call.
        if (state == 1)
        {
            if (delayTimeList02.Count > 0)
            {
                int index = 0;
                RandomLoad data = delayTimeList02[index];
                delayTimeList02.RemoveAt(index);
                state = 0;
                return data;
            }
            else
            {
                if (loadProcessList02.Count > 0)
                {
                    int index = 0;
                    RandomLoad data = loadProcessList02[index];
                    loadProcessList02.RemoveAt(index);
                    state = 0;
                    return data;
                }
                else
                {
                    return null;
                }
            }
        }
        else
        {
            if (loadProcessList02.Count > 0)
            {
                int index = 0;
                RandomLoad data = loadProcessList02[index];
                loadProcessList02.RemoveAt(index);
                state = 1;
                return data;
            }
            else
            {
                if (delayTimeList02.Count > 0)
                {
                    int index = 0;
                    RandomLoad data = delayTimeList02[index];
                    delayTimeList02.RemoveAt(index);
                    state = 1;
                    return data;
                }
                else
                {
                    return null;
                }
            }
        }
    }

    /// <summary>
    /// 播放过场视频 
    /// </summary>
    void PlayVideo()
    {
        ShowStoryLine();


    }

    IEnumerator ShowStoryLineDelay()
    {
        yield return new WaitForSeconds(3f);
        ShowStoryLine();
    }


}

/// <summary>
/// 自定义的计时器
/// </summary>
public class Timer
{
    /// <summary>
    /// 开始时间
    /// </summary>
    private float _startTime = 0;

    /// <summary>
    /// 结束时间
    /// </summary>
    private float _endTime = 0;

    /// <summary>
    /// 计时开始
    /// </summary>
    public void Start()
    {
        // realtimeSinceStartup ignores Time.timeScale, so the stamps stay correct while the game
        // is paused.
        _startTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// 计时结束
    /// </summary>
    public void End()
    {
        _endTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// 获取[开始计时]到[计时结束]的用时
    /// </summary>
    /// <returns></returns>
    public string GetDurTime()
    {
        // Returns end minus start as text; for example, Start at 12.5 and End at 15.0 gives "2.5".
        // If End has not been called since Start, the result is negative or left over from an
        // earlier run.
        return (_endTime - _startTime).ToString();
    }
}

/// <summary>
/// 定义数据类，提供给Inspector面板使用
/// </summary>
[System.Serializable]
public class RandomLoad
{
    /// <summary>
    /// 加载进度持续时间
    /// </summary>
    public float duration;

    /// <summary>
    /// 增加的加载进度
    /// </summary>
    public float addProcess;

    /// <summary>
    /// 加载资源描述
    /// </summary>
    public string tips;
}
