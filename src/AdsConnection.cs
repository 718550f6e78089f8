/*
 * Once a frame, after the scripts' Update, makes sure a client is connected to the target ID on
 * port 851, connecting only when that ID is valid. It then has every AdsVariable held in an
 * instance field of a found behaviour write or read its symbol. An ADS error logs a warning and
 * drops the client, so the next frame tries again. Instance is the connection awakened last.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;
using TwinCAT.Ads;
using UnityEngine;

/// <summary>
/// Connects to the target PLC and exchanges the active behaviours' AdsVariables each frame.
/// </summary>
public class AdsConnection : MonoBehaviour
{
    public static AdsConnection Instance;

    public string targetAmsNetId;
    AdsClient client;

    public bool Connected => client != null && client.IsConnected;

    private void Awake()
    {
        Instance = this;
    }

    private void LateUpdate()
    {
        try
        {
            if (!Connected && isValidAmsNetId(targetAmsNetId))
            {
                client = new AdsClient();
                client.Connect(targetAmsNetId, 851);
            }
            if (!Connected) return;
            foreach (var behaviour in FindObjectsOfType<MonoBehaviour>())
            {
                foreach (var field in behaviour.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    (field.GetValue(behaviour) as AdsVariable)?.Exchange(client);
                }
            }
        }
        catch (AdsErrorException e)
        {
            Debug.LogWarning("ADS: " + e.Message, this);
            Disconnect();
        }
    }

    public void Disconnect()
    {
        client?.Disconnect();
        client = null;
    }

    public static bool isValidAmsNetId(string id)
    {
        var parts = id?.Split('.');
        // Needs six dot-separated parts, each a plain decimal 0 to 255 with no sign or spaces;
        // null gives false.
        return parts?.Length == 6 && parts.All(part => byte.TryParse(part, NumberStyles.None, null, out _));
    }
}
