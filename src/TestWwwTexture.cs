/*
 * Downloads a 128×128 Facebook Graph profile picture for the given user id and, once the WWW
 * request finishes, sets it on the UITexture of the child named Texture.
 */
using UnityEngine;
using System.Collections;

public class TestWwwTexture : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(SetIcon(gameObject, "FACEBOOK_USER_ID"));
    }
    IEnumerator SetIcon(GameObject go, string id)
    {
        string url = "https://graph.facebook.com/" + id + "/picture?width=128&height=128";
        WWW www = new WWW(url);

        yield return www;

        UITexture icon = go.transform.Find("Texture").GetComponent<UITexture>();
        icon.mainTexture = www.texture;
    }
}
