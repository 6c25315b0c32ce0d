using UnityEngine;
using System;

[Serializable]
[ExecuteInEditMode]
public class Gui : MonoBehaviour
{

    public GUISkin gSkin;
    public Texture2D bg;
    private Vector2 scrollPosition = Vector2.zero; //Pozicija scroll celije
    private int selected = -1;
    private float scrollVelocity;
    private float timeTouchPhaseEnded;
    private float previousDelta;
    private float inertiaDuration = 0.5f; //Duzina trajanja "inercije"

    /// <summary>
    /// One finger drags the list directly; with no finger or several, the list keeps coasting on
    /// the speed left from the last flick.
    /// </summary>
    public virtual void Update()
    {
        //Ukoliko nije detektovan tacno jedan dodir, nastavlja se skrolovanje po inerciji
        if (Input.touchCount != 1)
        {
            selected = -1;

            if (scrollVelocity != 0f)
            {
                // Time since release, scaled by inertiaDuration. Example: 0.25 s after release
                // with 0.5 s duration gives t = 0.5, so speed is half the flick speed.
                float t = Time.time;
                t -= timeTouchPhaseEnded;
                t /= inertiaDuration;
                // Lerp clamps t to 1, so the speed falls to zero once inertiaDuration has passed
                // since release.
                float speed = Mathf.Lerp(scrollVelocity, 0f, t);
                scrollPosition.y += speed * Time.deltaTime;
                if (t >= 1f) scrollVelocity = 0f;
            }
            return;
        }

        Touch touch = Input.touches[0];

        //Prst je upravo spusten
        if (touch.phase == TouchPhase.Began)
        {
            // A new touch stops any coasting left from the previous flick.
            previousDelta = 0.0f;
            scrollVelocity = 0.0f;
        }
        //Prst se pomera - sadrzaj se skroluje zajedno sa prstom
        else if (touch.phase == TouchPhase.Moved)
        {
            selected = -1;
            previousDelta = touch.deltaPosition.y;
            // Content follows the finger pixel for pixel.
            scrollPosition.y += touch.deltaPosition.y;
        }
        //Prst je upravo dignut - korisnik zavrsio sa dodirom
        else if (touch.phase == TouchPhase.Ended)
        {
            if (selected > -1)
            {
                Debug.Log("Player selected row " + selected);
                return;
            }

            // Flick speed in pixels per second from the last frame's movement. Example: 12 px over
            // 0.02 s gives 600 px/s.
            scrollVelocity = touch.deltaPosition.y / touch.deltaTime;
            timeTouchPhaseEnded = Time.time;
        }
        //Dodir je otkazan
        else if (touch.phase == TouchPhase.Canceled)
        {
            selected = -1;
            previousDelta = 0.0f;
        }
    }

    public virtual void OnGUI()
    {

        GUI.skin = gSkin; //Korisceni resursi

        //Slika koja predstavlja pozadinu za GUI (sa opcijama itd.)
        GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), bg, ScaleMode.ScaleAndCrop);

        //Nova tabela ciji sadrzaj se skroluje
        scrollPosition = GUI.BeginScrollView(
            new Rect(0, 0, Screen.width, Screen.height),    //Odakle dokle da se prikazuje
            scrollPosition, //Koja je razlika u x i y koordinati ofseta
            new Rect(0, 0, Screen.width * 0.9f, Screen.height * 2));            //Koji je velicina sadrzaja

        // Ten rows of 0.2 screen height fill exactly the two screen heights given as content size
        // above.
        for (int i = 0; i < 10; i++)
        {
            GUI.Button(new Rect(0, Screen.height * 0.2f * i, Screen.width * 0.9f, Screen.height * 0.2f), "Btn " + (i + 1));
        }

        GUI.EndScrollView(); //Zavrsavanje scrollovanja

    }

}
