/*
 * Handles the Detail button for the active room type or single room. A click runs DetailEvent
 * through Loading. DetailEvent waits for the room's asset bundle, asking the user after each 10 s
 * of waiting, then fires a background view-count request and fills the room top bar title. It then
 * hides the main UI, shows the room UI and scene, and starts loading the room. isRoomType chooses
 * between the room-type request and title and the single-room versions.
 */
namespace VELNELIA.VALDEZO
{

    using System;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    [AddComponentMenu("")]
    sealed class MUIMainRoomTypeInfo : MonoBehaviour
    {
        public UIPlayTween playTween;
        public CanvasGroup canvasGroup;
        public Button detail;
        public MUIMainRoomTypeInfoTopbar topbar;
        public bool isRoomType = true;

        private void Awake()
        {
            detail.onClick.AddListener(() =>
            {
                Loading.Load(DetailEvent);
            });
        }

        public void Show(bool value)
        {
            // Clicks are blocked on hide at once, not after the tween.
            canvasGroup.blocksRaycasts = value;
            playTween.Play(value);
        }

        IEnumerator RoomAddScanCount()
        {
            // Without a room id the request is skipped and no count changes.
            if (String.IsNullOrEmpty(Manager.activeRoomData.id)) yield break;
            WWWForm form = new WWWForm();
            form.AddField("roomId", Manager.activeRoomData.id);
            form.AddField("userId", Manager.userID);
            form.AddField("modeId", Manager.activeRoomTypeData.id);//户型id
            form.AddField("type", "1");
            UWWW www = new UWWW(Global.url + "unity3d/addScanCount.action", form);
            yield return www.WaitComplete();

            if (!String.IsNullOrEmpty(www.error))
            {
                Debug.LogError("添加房间浏览量出错：" + www.error);
            }
            else
            {
                // A successful room view raises both the room's count and its room type's count,
                // but the top bar shows only the room's.
                Manager.activeRoomData.browseNumber++;
                Manager.activeRoomTypeData.browseNumber++;
                Manager.ui.room.topbar.browseNumber.text = "浏览：" + Manager.activeRoomData.browseNumber;
            }
        }

        IEnumerator TypeAddScanCount()
        {
            WWWForm form = new WWWForm();
            form.AddField("modeId", Manager.activeRoomTypeData.id);//户型id
            form.AddField("userId", Manager.userID);
            form.AddField("type", "2"); //户型
            UWWW www = new UWWW(Global.url + "unity3d/addScanCount.action", form);
            yield return www.WaitComplete();

            if (!String.IsNullOrEmpty(www.error))
            {
                Debug.LogError("添加户型浏览量出错：" + www.error);
                Debug.Log(Manager.activeRoomTypeData.id);
            }
            else
            {
                // Errors only log; the count changes solely on a successful response.
                Manager.activeRoomTypeData.browseNumber++;
                Manager.ui.room.topbar.browseNumber.text = "浏览：" + Manager.activeRoomTypeData.browseNumber;
            }
        }

        IEnumerator DetailEvent()
        {
            Room room = Manager.main.room[Manager.activeRoomTypeName];
            // Bumps priority only for a bundle already marked cached but not yet finished.
            if (room.assetBundle.beCached && !room.assetBundle.isDone)
            {
                AssetBundleManager.Priority(room.assetBundle);
            }
            float waitTime = 0.0f;
            while (!room.assetBundle.isDone)
            {
                waitTime += Time.deltaTime;
                if (waitTime > 10)
                {
                    // The dialog is shown once waiting passes 10 s; DisplayDialogReturn gives -1
                    // until the user answers.
                    Manager.DisplayDialog("网速太慢,是否继续等待？", "确定", "取消");
                    int value;
                    while ((value = Manager.DisplayDialogReturn()) == -1)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                    // 0 abandons the detail view entirely; 1 restarts the 10-second count.
                    if (value == 0)
                        yield break;
                    if (value == 1)
                    {
                        waitTime = 0.0f;
                        continue;
                    }
                }
                yield return new WaitForEndOfFrame();
            }
            // The count request is started, not awaited, so the title below shows the count from
            // before the increment; the request updates the top bar text later.
            if (isRoomType)
            {
                UCoroutine.Start(TypeAddScanCount());
            }
            else
            {
                UCoroutine.Start(RoomAddScanCount());
            }


            RoomTypeData typeData = Manager.activeRoomTypeData;
            MUIRoomTopbar tb = Manager.ui.room.topbar;
            string title;
            if (isRoomType)
            {
                title = String.Format("{0}户型 / {1} / 约{2}平米", typeData.name, typeData.format, typeData.area);
                tb.SetValue(title, typeData.browseNumber.ToString());
            }
            else
            {
                RoomData roomData = Manager.activeRoomData;
                // A unit name of "0" leaves out the unit part of the title.
                if (roomData.unitName == "0")
                {
                    title = String.Format("{0}号楼{1} / {2} / 约{3}平米 / 约{4}万", roomData.buildName, roomData.number, Manager.activeRoomTypeData.format, roomData.area, roomData.price);
                }
                else
                {
                    title = String.Format("{0}号楼{1}单元{2} / {3} / 约{4}平米 / 约{5}万", roomData.buildName, roomData.unitName, roomData.number, Manager.activeRoomTypeData.format, roomData.area, roomData.price);
                }
                tb.SetValue(title, roomData.browseNumber.ToString());
            }

            room.transform.localScale = Vector3.one;
            room.gameObject.SetActive(true);
            // The size button works only when the room has both a size view and a size object.
            Manager.ui.room.func.size.interactable = room.sizeView != null && room.sizeObject != null;
            // Main UI goes invisible and stops catching clicks, and the room UI takes over.
            CanvasGroup cg = Manager.ui.main.GetComponent<CanvasGroup>();
            cg.alpha = 0.0f;
            cg.blocksRaycasts = false;
            cg = Manager.ui.room.GetComponent<CanvasGroup>();
            cg.alpha = 1.0f;
            cg.blocksRaycasts = true;
            room.controls.outCamera.gameObject.SetActive(false);
            room.overLookView.Play();
            // Turning off the main scene object happens after the overlook view is started on the
            // room.
            Manager.main.gameObject.SetActive(false);
            UCoroutine.Start(room.Load());
            // Waits one frame after starting the room load, before the compass updates and the
            // room UI is shown.
            yield return new WaitForEndOfFrame();
            Manager.ui.room.StartCompassUpdate();
            Manager.ui.room.Show(true);
        }
    }
}
