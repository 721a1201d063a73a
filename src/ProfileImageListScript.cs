/*
 * Holds the profile images: one gallery picture loaded from a path, and a table of default images
 * built from a server result. SetDefaultImageState parses the message into DefaultUserImage
 * records keyed 0, 1, 2 in record order, then starts each record's texture load. SetGalleryImage
 * stores the path on MainRoot and loads it in a coroutine, then tells the profile UI and the score
 * table. Start must run first, because both paths use the references it finds by object name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ProfileImageListScript : MonoBehaviour
{
    private MainRoot MainRootScript;
    private UserScoreTableScript ScoreTableScript;
    private UIMyInfo UIProfileScript;

    public Texture2D GalleryImageTexture;
    public Dictionary<int, DefaultUserImage> dicImageTableList = new Dictionary<int, DefaultUserImage>();

    void Start()
    {
        GameObject MainRootObject = GameObject.Find("MainRoot");
        MainRootScript = MainRootObject.GetComponent<MainRoot>();

        GameObject ManagerObject = GameObject.Find("GameDataManager");
        ScoreTableScript = ManagerObject.GetComponent<UserScoreTableScript>();

        GameObject UIObject = GameObject.Find("MyInfoGUI");
        UIProfileScript = UIObject.GetComponent<UIMyInfo>();
    }

    public void Release()
    {
        if(dicImageTableList.Count > 0)
        {
            foreach(KeyValuePair<int, DefaultUserImage> UserImage in dicImageTableList)
            {
                // Each entry gets its own Release call before Clear drops the references.
                UserImage.Value.Release();
            }
        }

        dicImageTableList.Clear();
        GalleryImageTexture = null;
    }

    public void SetGalleryImage(string path)
    {
        MainRootScript.userURL = path;       //서버에 보낼 유저 프로필 사진 경로 저장
        StartCoroutine(SetGalleryTexture(path));
    }



    public IEnumerator SetGalleryTexture(string path) //갤러리 이미지 가져오기
    {
        WWW wwwRequest = new WWW(path);
        // Yielding the WWW suspends the coroutine until the download ends. On an error nothing
        // changes and the previous texture stays.
        yield return wwwRequest;

        if(wwwRequest.isDone && wwwRequest.error == null)
        {
            GalleryImageTexture = wwwRequest.texture;        //갤러리 사진 가져오기
            // Both displays are updated only when the load succeeds.
            UIProfileScript.SetMyImage();
            ScoreTableScript.SetMyImage(GalleryImageTexture);
        }
    }

    public void SetUserImage()
    {        
        if(dicImageTableList.Count > 0)
        {
            foreach(KeyValuePair<int,DefaultUserImage> DefaultImage in dicImageTableList)
            {
                StartCoroutine(DefaultImage.Value.SetUserTexture());      //각종 유저 프로필 이미지 가져오기
            }
        }
    }


    public void SetDefaultImageState(string message)
    {
        MSWResultParser _parser =  new MSWResultParser(message);
        MSWRecordSet _recordSet = _parser.RecordSet;
        
        // Keys restart at 0 on every call, and Add throws on a duplicate key, so Release must
        // empty the table before this runs again.
        int nPosition = 0;        
        while (_recordSet.Read())
        {
            DefaultUserImage _DefaultImage =  new DefaultUserImage();

            _DefaultImage.ImageID = _recordSet.Fields["ImgId"].ToString();
            _DefaultImage.ImageUrl = _recordSet.Fields["ImgUrl"].ToString();
            _DefaultImage.ImageType = _recordSet.Fields["ImgType"].ToString();

            dicImageTableList.Add(nPosition, _DefaultImage);            
            ++nPosition;
        }


        // Loading starts only after every record is stored. It runs as one coroutine per entry,
        // all hosted on this component.
        SetUserImage();
        
    }    
}
