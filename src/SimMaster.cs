/*
 * Scene-level controller linking the UI to the ADS connection and control variables. Awake hooks
 * the AMS Net ID input field and shows the app version, and OnDestroy unhooks the field.
 * StartButtonPressed raises start and records the time. While AdsConnection is connected, Update
 * drops start after pulseWidth seconds and keeps safe and productionMode true. Other public
 * methods reload the scene, set enable and toggle the extra bottle, and a submitted input
 * retargets the connection.
 */
using cakeslice;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SimMaster : MonoBehaviour
{
    [Header("Einstellungen")]
    public AdsBool enable;
    public AdsBool start;
    public AdsBool safe;
    public AdsBool productionMode;

    public TMP_InputField amsNetIdInput;
    public TMP_Text versionText;

    public GameObject extraBottle;
    private float pulseStart;
    /// <summary>
    /// Example: pressed at Time.time 10.0, start goes false on the first connected frame after
    /// 10.2.
    /// </summary>
    private float pulseWidth = 0.2f;

    private void Awake()
    {
        amsNetIdInput.onSubmit.AddListener(onAmsNedIdChanged);
        versionText.text = "v" + Application.version;
        Debug.Log("Version: v" + Application.version, this);
    }

    private void OnDestroy()
    {
        amsNetIdInput.onSubmit.RemoveAllListeners();
    }

    // Update is called once per frame
    void Update()
    {
        // While disconnected nothing is written, so a pressed start stays true until the
        // connection returns.
        if(AdsConnection.Instance.Connected)
        {
            // Wait for blink delay
            if (start.Value && Time.time > pulseStart + pulseWidth)
            {
                start.Value = false;
            }

            // Init other stuff
            safe.Value = true;
            productionMode.Value = true;
        }
    }

    public void ReloadTeachingFactory()
    {
        // Disconnect and reload current scene
        AdsConnection.Instance.Disconnect();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void StartButtonPressed()
    {
        start.Value = true;
        pulseStart = Time.time;
    }

    public void EnableFactory(bool enabled)
    {
        enable.Value = enabled;
    }

    public void EnableExtraBottle(bool enabled)
    {
        StartCoroutine(EnableExtraBottleAction(enabled));
    }

    IEnumerator EnableExtraBottleAction(bool enabled)
    {
        if(enabled)
        {
            extraBottle.GetComponent<Rigidbody>().detectCollisions = true;
            extraBottle.SetActive(true);
        }
        else
        {
            // Collisions are switched off first, and yield return null lets one frame pass before
            // the object is deactivated.
            extraBottle.GetComponent<Rigidbody>().detectCollisions = false;
            yield return null;
            extraBottle.SetActive(false);
        }
    }

    private void onAmsNedIdChanged(string newAmsNetId)
    {
        if (AdsConnection.isValidAmsNetId(newAmsNetId))
        {
            // Invalid IDs are ignored, and an unchanged valid ID leaves the connection alone; only
            // a new ID is stored and followed by Disconnect.
            if (AdsConnection.Instance.targetAmsNetId != newAmsNetId)
            {
                AdsConnection.Instance.targetAmsNetId = newAmsNetId;
                AdsConnection.Instance.Disconnect();
            }
        }
    }
}
