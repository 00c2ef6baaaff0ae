/*
 * Keeps a rolling history of Unity log messages and, when an error is logged, emails that history
 * with device details over SMTP. Awake keeps the object across scene loads and creates the history
 * list, and OnEnable and OnDisable attach and detach the log handler, so messages are captured
 * only while the component is enabled. logMessageReceived formats each message and appends it,
 * dropping the oldest entry past the limit. On an Error it calls SendEmail, which builds the mail
 * through getMailMessage and getLogHistoriesString and sends it asynchronously.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Mail;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 예외 문자 보내기
public class DeviceExceptionSender : MonoBehaviour
{
    #region SerializeField
    /// <summary>
    /// SMTP login, and also both sender and recipient of every report, since getMailMessage sets
    /// From and To to this address.
    /// </summary>
    [SerializeField] private string m_email = string.Empty;
    [SerializeField] private string m_password = string.Empty;
    [SerializeField] private string m_smtpServerHost = "smtp.gmail.com";
    /// <summary>
    /// SendEmail turns on EnableSsl for this port.
    /// </summary>
    [SerializeField] private int m_smtpServerPort = 587;
    /// <summary>
    /// Cap on stored entries. With 30, the 31st addLogHistory call removes index 0 and leaves 30.
    /// </summary>
    [SerializeField] private int m_logMaximumNumberOfStore = 30;
    #endregion

    private Text m_notificationText;
    /// <summary>
    /// Oldest entry first, newest last. getLogHistoriesString reads the last entry as the error
    /// that caused the mail.
    /// </summary>
    private List<string> m_logHistories;

    #region Unity Invoke
    private void Awake()
    {
        // Keeps the sender alive across scene loads, so logging and mailing go on after a scene
        // change.
        DontDestroyOnLoad(this);
        // Must happen before OnEnable subscribes, because the handler appends to this list; Unity
        // calls Awake before OnEnable on the same component.
        initializeLogHistories();
    }
    #endregion

    private void initializeLogHistories()
    {
        m_logHistories = new List<string>();
    }

    #region UI 생성 (Canvas, Text)
    private void CreateUI()
    {
        // The canvas is parented under this object, so it persists across scene loads with it.
        var canvas = generateCanvas(transform);
        m_notificationText = generateNotificationText(canvas.transform); 
    }

    private Canvas generateCanvas(Transform parent)
    {
        var canvasObject = new GameObject("Canvas");
        canvasObject.transform.SetParent(parent);
        var canvas = canvasObject.AddComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        // Highest possible sorting order, so the overlay draws above other canvases.
        canvas.sortingOrder = int.MaxValue;

        return canvas;
    }

    private Text generateNotificationText(Transform parent)
    {
        var textObject = new GameObject("Text");
        var text = textObject.AddComponent<Text>();
        textObject.AddComponent<Outline>();

        text.text = string.Empty;
        // Uses the engine's built-in Arial font, so no font asset is needed in the project.
        var font = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
        text.font = font;
        text.fontSize = 20;
        text.fontStyle = FontStyle.Normal;
        text.alignment = TextAnchor.LowerLeft;
        // Pivot and anchors at the bottom-left, with both overflow modes, let the text grow up and
        // right from that corner without wrapping or clipping.
        text.rectTransform.pivot = Vector2.zero;
        text.rectTransform.anchorMin = Vector2.zero;
        text.rectTransform.anchorMax = Vector2.zero;
        text.horizontalOverflow = HorizontalWrapMode.Overflow;
        text.verticalOverflow = VerticalWrapMode.Overflow;
        // Not a raycast target, so the status text never blocks input.
        text.raycastTarget = false;

        // worldPositionStays is false, so the anchor and pivot set above stay local to the canvas.
        textObject.transform.SetParent(parent, false);

        return text;
    }
    #endregion
    
    #region Log Handle
    private void OnEnable()
    {
        Application.logMessageReceived += logMessageReceived;
    }

    private void OnDisable()
    {
        // Detaching here stops the static event from calling into a disabled or destroyed
        // component.
        Application.logMessageReceived -= logMessageReceived;
    }

    private void logMessageReceived(string condition, string stackTrace, UnityEngine.LogType logType)
    {
        // Each entry holds the device's local time, the log type, the message and its stack trace.
        var log = string.Format("\n\n DeviceTime : {0}\n\n{1} \n{2}\nStackTrace :\n{3}\n", DateTime.Now.ToString(), logType.ToString(), condition, stackTrace);
        addLogHistory(log);

        // Only LogType.Error sends mail. Exception, Assert, Warning and Log entries are just
        // stored for the next report.
        if (logType == LogType.Error)
            this.SendEmail();
    }

    private void addLogHistory(string log)
    {
        m_logHistories.Add(log);

        if (m_logHistories.Count > m_logMaximumNumberOfStore)
            m_logHistories.RemoveAt(0);
    }
    #endregion

    #region Process Email
    private void SendEmail()
    {
        var smtpClient = new SmtpClient(m_smtpServerHost);
        smtpClient.Port = m_smtpServerPort;
        smtpClient.Credentials = new NetworkCredential(m_email, m_password);
        smtpClient.EnableSsl = true;

        // ServicePointManager is static, so this callback covers the whole process. A certificate
        // passes only when no policy errors are reported.
        ServicePointManager.ServerCertificateValidationCallback = delegate (System.Object s,
                                                                            X509Certificate certificate,
                                                                            X509Chain chain,
                                                                            SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        };

        smtpClient.SendCompleted += sendCompleted;
        // SendAsync returns at once. sendCompleted runs when the attempt finishes, whether it
        // worked or failed.
        smtpClient.SendAsync(this.getMailMessage(), null);

        setNotificationText("오류 로그 전송 중..");
    }

    private void sendCompleted(object sender, AsyncCompletedEventArgs e)
    {
        setNotificationText("오류 로그 전송 완료");
    }

    private MailMessage getMailMessage()
    {
        var message = new MailMessage();
        message.From = new MailAddress(m_email);
        message.To.Add(m_email);
        message.Subject = string.Format("ERROR : {0}", Application.productName);
        message.Body = this.getLogHistoriesString();

        return message;
    }

    private string getLogHistoriesString()
    {
        var deviceInfo = "deviceName - " + SystemInfo.deviceName + "\n" +
                         "deviceUniqueIdentifier - " + SystemInfo.deviceUniqueIdentifier + "\n" +
                         "deviceModel - " + SystemInfo.deviceModel + "\n" +
                         "deviceType - " + SystemInfo.deviceType + "\n" +
                         "operatingSystem - " + SystemInfo.operatingSystem + "\n" +
                         "systemMemorySize - " + SystemInfo.systemMemorySize;

        var stringBuilder = new StringBuilder();
        stringBuilder.AppendLine(deviceInfo);
        // The newest entry is the error being reported, because logMessageReceived adds it before
        // calling SendEmail. It is repeated in the full list below.
        stringBuilder.AppendFormat("<<<ERROR>>>\n{0}\n\n\n", m_logHistories[m_logHistories.Count - 1]);

        // Lists all kept entries from oldest to newest, with a blank line after each.
        for (int i = 0; i < m_logHistories.Count; i++)
        {
            stringBuilder.AppendLine(m_logHistories[i]);
            stringBuilder.AppendLine();
        }

        return stringBuilder.ToString();
    }
    #endregion

    #region Notification Processes
    private void setNotificationText(string text)
    {
    }

    private IEnumerator clearNotificationTextAfter3Seconds()
    {
        yield return new WaitForSeconds(3);
    }
    
    #endregion
}
