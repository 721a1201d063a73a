/*
 * Shows a seven-day attendance board and grants today's gold reward. SetAttendancePage finds the
 * seven check sprites and seven day sprites by name, marks the days before today, shows today's
 * reward and starts the sequence. Half a second later, Update reveals today's check mark and
 * shrinks it with a tween whose finish callback, OnCheckScale, adds the gold. If the callback has
 * not run, DestroyAttendancePage adds the gold instead, so closing early still pays exactly once.
 * AttendanceCount is used as today's day number, indexed as AttendanceCount-1.
 */
using UnityEngine;

public class UIAttendance : MonoBehaviour {
    MainRoot MainRootScript;
    GameDataManager DataManagerScript;
    GameGUIManager GUIManagerScript;

    UISprite[] AttendanceCheckSprite = new UISprite[7];
    UISprite[] AttendanceSprite = new UISprite[7];
    UILabel AttendanceCheckLabel;
    /// <summary>
    /// bLoading gates Update, bAttendance makes today's animation start only once, and bUpdateGold
    /// records that the reward was already added.
    /// </summary>
    bool bLoading, bAttendance, bUpdateGold;
    float fDealySec;

    // Use this for initialization
    void Start () {
        GameObject MainRoot = GameObject.Find("MainRoot");
        MainRootScript = MainRoot.GetComponent<MainRoot>();
        GameObject GUIManager = GameObject.Find("BugerpangGUIManager");
        GUIManagerScript = GUIManager.GetComponent<GameGUIManager>();
        GameObject DataManager = GameObject.Find("GameDataManager");
        DataManagerScript = DataManager.GetComponent<GameDataManager>();
    }
	
	void Update () {
        if(bLoading) {
            if(!bAttendance) {
                // Accumulates frame time until 0.5 seconds have passed, then resets and starts the
                // check animation.
                fDealySec += Time.smoothDeltaTime;
                if(fDealySec >= 0.5f) {
                    fDealySec = 0f;
                    bAttendance = true;
                    // Today's slot is AttendanceCount-1, so AttendanceCount must be 1–7; for
                    // example, 3 animates the third slot. The check starts at 121.8 x 98 and
                    // tweens down to 87 x 70.
                    AttendanceCheckSprite[DataManagerScript.AttendanceCount-1].transform.localScale = new Vector3(121.8f, 98f, 1.0f);
                    AttendanceCheckSprite[DataManagerScript.AttendanceCount-1].enabled = true;
                    // Swaps today's day sprite to its day image; MakePixelPerfect resizes it to
                    // the new sprite's size.
                    switch (DataManagerScript.AttendanceCount-1) {
                        case 0: AttendanceSprite[DataManagerScript.AttendanceCount-1].spriteName = "Attendance_day01"; AttendanceSprite[DataManagerScript.AttendanceCount-1].MakePixelPerfect(); break;
                        case 1: AttendanceSprite[DataManagerScript.AttendanceCount-1].spriteName = "Attendance_day02"; AttendanceSprite[DataManagerScript.AttendanceCount-1].MakePixelPerfect(); break;
                        case 2: AttendanceSprite[DataManagerScript.AttendanceCount-1].spriteName = "Attendance_day03"; AttendanceSprite[DataManagerScript.AttendanceCount-1].MakePixelPerfect(); break;
                        case 3: AttendanceSprite[DataManagerScript.AttendanceCount-1].spriteName = "Attendance_day04"; AttendanceSprite[DataManagerScript.AttendanceCount-1].MakePixelPerfect(); break;
                        case 4: AttendanceSprite[DataManagerScript.AttendanceCount-1].spriteName = "Attendance_day05"; AttendanceSprite[DataManagerScript.AttendanceCount-1].MakePixelPerfect(); break;
                        case 5: AttendanceSprite[DataManagerScript.AttendanceCount-1].spriteName = "Attendance_day06"; AttendanceSprite[DataManagerScript.AttendanceCount-1].MakePixelPerfect(); break;
                        case 6: AttendanceSprite[DataManagerScript.AttendanceCount-1].spriteName = "Attendance_day07"; AttendanceSprite[DataManagerScript.AttendanceCount-1].MakePixelPerfect(); break;
                    }
                    TweenScale CheckTween = TweenScale.Begin(AttendanceCheckSprite[DataManagerScript.AttendanceCount-1].transform.gameObject, 0.2f, new Vector3(87, 70, 1));
                    CheckTween.method = UITweener.Method.EaseOut;
                    // When the 0.2-second tween finishes, it calls OnCheckScale on this object.
                    CheckTween.eventReceiver = this.transform.gameObject;
                    CheckTween.callWhenFinished = "OnCheckScale";
                }
            }
        }
    }
    /// <summary>
    /// Sets bUpdateGold so DestroyAttendancePage will not add the same reward a second time.
    /// </summary>
    public void OnCheckScale() {
        bUpdateGold = true;
        int nGold = DataManagerScript.EarnGoldbyAttendance(DataManagerScript.AttendanceCount);
        MainRootScript.TotalGold += nGold;
    }
    public void OnAttendanceClick() {
        GameObject GUISoundObject = GameObject.Find("GUISound");
        GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
        GUISoundScript.UIButtonSound();
        GUIManagerScript.OnDestroyAttendancePopup();
    }
    UISprite GetSpriteObjectComponent(string ObjectName) {
        GameObject findObject = GameObject.Find(ObjectName);
        return findObject.GetComponent<UISprite>();
    }
    UILabel GetLabelObjectComponent(string ObjectName) {
        GameObject findObject = GameObject.Find(ObjectName);
        return findObject.GetComponent<UILabel>();
    }
    /// <summary>
    /// Drops the sprite references and adds today's gold only if OnCheckScale has not already done
    /// so, for example when the popup closes during the 0.5-second delay.
    /// </summary>
    public void DestroyAttendancePage() {
        for (int i = 0; i < 7; i++) {
            AttendanceCheckSprite[i] = null;
            AttendanceSprite[i] = null;
        }
        bLoading = false;
        if(!bUpdateGold) {
            int nGold = DataManagerScript.EarnGoldbyAttendance(DataManagerScript.AttendanceCount);
            MainRootScript.TotalGold += nGold;
        }
    }
    /// <summary>
    /// Objects are named with suffixes 1–7 for array slots 0–6, and every check is hidden before
    /// past days are marked.
    /// </summary>
    public void SetAttendancePage() {
        for (int i = 0; i < 7; i++) {
            string TempName = "AttendanceCheckSprite" + (i+1).ToString();
            AttendanceCheckSprite[i] = GetSpriteObjectComponent(TempName);
            AttendanceCheckSprite[i].enabled = false;

            TempName = "AttendanceSprite" + (i+1).ToString();
            AttendanceSprite[i] = GetSpriteObjectComponent(TempName);
        }
        // Runs AttendanceCount-1 times to mark the earlier days, so an AttendanceCount of 1 marks
        // none; today's slot is left for Update to animate.
        for (int i = 0; i < DataManagerScript.AttendanceCount-1; i++) {
            AttendanceCheckSprite[i].enabled = true;
            switch (i) {
                case 0: AttendanceSprite[i].spriteName = "Attendance_day01"; AttendanceSprite[i].MakePixelPerfect(); break;
                case 1: AttendanceSprite[i].spriteName = "Attendance_day02"; AttendanceSprite[i].MakePixelPerfect(); break;
                case 2: AttendanceSprite[i].spriteName = "Attendance_day03"; AttendanceSprite[i].MakePixelPerfect(); break;
                case 3: AttendanceSprite[i].spriteName = "Attendance_day04"; AttendanceSprite[i].MakePixelPerfect(); break;
                case 4: AttendanceSprite[i].spriteName = "Attendance_day05"; AttendanceSprite[i].MakePixelPerfect(); break;
                case 5: AttendanceSprite[i].spriteName = "Attendance_day06"; AttendanceSprite[i].MakePixelPerfect(); break;
                case 6: AttendanceSprite[i].spriteName = "Attendance_day07"; AttendanceSprite[i].MakePixelPerfect(); break;
            }
        }
        AttendanceCheckLabel = GetLabelObjectComponent("AttendanceCheckLabel");
        // The label shows the same reward amount that is later added to TotalGold.
        int nGold = DataManagerScript.EarnGoldbyAttendance(DataManagerScript.AttendanceCount);
        AttendanceCheckLabel.text = nGold.ToString();

        // Resets every flag and the timer so that reopening the page replays the sequence.
        bLoading = true;
        bAttendance = false;
        bUpdateGold = false;
        fDealySec = 0f;
    }
}
