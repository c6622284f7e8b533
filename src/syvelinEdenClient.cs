using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
//-----------------------------------------------------------
using syvelin;
using syvelin.Eden;
using static syvelin.Storage.Data;
//-----------------------------------------------------------
public class syvelinEdenClient : MonoBehaviour
{
    syvelinEdenClientController m_controller;
    //-----------------------------------------------------------
    public syvelinIEdenClientController syvelinController { get { return m_controller; } }
    //-----------------------------------------------------------
    void Awake()
    {
        this.useGUILayout = false;
        m_controller = new syvelinEdenClientController();

        m_controller.Init(this.transform);

        m_controller.onResolveIP += new PtrEdenClientControllerOnResolveIP((o, ip) => {
            if(!m_controller.driver.isConnected)
            {
                o.driver.Stop();
                // erro: Tentar conectar com ip anterior, que pode estar inválido.
                if(ip == o.driver.connectionAddress)
                    o.driver.Start(o.beginAddress, 18000, o.driver.user, o.driver.password);
                else
                    o.driver.Start(ip, 18000, o.driver.user, o.driver.password);
            }
        });

        m_controller.driver.onStartCallback += new DriverEve.PrtOnStartCallback((o) => {
            this.print_client(string.Empty, m_controller.colorInit);
            this.StopCoroutine("co_start");
            this.StartCoroutine("co_start");

            if (!string.IsNullOrEmpty(m_controller.driver.connectionName))
            {
                var data = syvelin.Storage.Data.Setting.LoadLoginResolve(m_controller.driver.connectionName);
                if (data != null)
                {
                    var jsData = fastJSON.JSON.Parse(data.DATA) as Dictionary<string, object>;
                    if (jsData != null)
                    {
                        string serial = jsData["serial"].ToString();
                        if (!string.IsNullOrEmpty(serial))
                        {
                            this.StopCoroutine("co_resolve_public_ip");
                            this.StartCoroutine("co_resolve_public_ip", serial);
                        }
                    }
                }
            }
        });

        m_controller.driver.onReconnectCallback += new DriverEve.PtrOnReconnectCallback((o) => {
            this.print_client("Reconnect with " + o.connectionAddress, m_controller.colorDownload);

            if (!string.IsNullOrEmpty(m_controller.driver.connectionName))
            {
                var data = syvelin.Storage.Data.Setting.LoadLoginResolve(m_controller.driver.connectionName);
                if (data != null)
                {
                    var jsData = fastJSON.JSON.Parse(data.DATA) as Dictionary<string, object>;
                    if (jsData != null)
                    {
                        string serial = jsData["serial"].ToString();
                        if (!string.IsNullOrEmpty(serial))
                        {
                            this.StopCoroutine("co_resolve_public_ip");
                            this.StartCoroutine("co_resolve_public_ip", serial);
                        }
                    }
                }
            }
        });

        m_controller.driver.onStopCallback += new DriverEve.PrtOnStopCallback((o) => {
            this.print_client(string.Empty, m_controller.colorInit);
            this.StopCoroutine("co_start");
        });

        m_controller.driver.onConnectedCallback += new DriverEve.PrtOnConnectedCallback((o, state, info) => {
            syvelin.Console.WriteLine(string.Format("{0} {1}", state, info));
            this.StopCoroutine("co_start");
            if (state == TcpClient.EState.Opened)
                this.print_client(string.Empty, m_controller.colorOk);
            else
                this.print_client(info.ToString(), m_controller.colorError);
        });

        m_controller.driver.onDonwloadingDbCallback += new DriverEve.PrtOnDonwloadingDbCallback((o, iDownload) => {
            if (iDownload.isEnd)
            {
                if (iDownload.error == TcpClientEve.EError.None)
                    this.print_client(string.Empty, m_controller.colorOk);
                else
                    this.print_client(iDownload.errorInfo, m_controller.colorError);
            }
            else
            {
                Color color = m_controller.colorDownload;
                color.a = Mathf.Lerp(0.3f, m_controller.colorDownload.a, iDownload.percentage);

                this.print_client((int)(iDownload.percentage * 100) + " %", color);


            }
        });

        m_controller.driver.onDbReadyCallback += new DriverEve.PrtOnDbReadyCallback((o, strDbFile, strUser) => {
            this.print_client(string.Empty, m_controller.colorOk);
        });

        m_controller.driver.onRefreshCallback += new DriverEve.PrtOnRefreshCallback((o) => {
            this.print_client(string.Empty, m_controller.colorOk);
        });

        m_controller.driver.onErrorCallback += new DriverEve.PrtOnErrorCallback((o, tyype, state, info) => {
            this.print_client(info.ToString(), m_controller.colorError);
        });

        m_controller.driver.onFrameCallback += new DriverEve.PrtOnFrameCallback((o, iFrame) => {
            this.print_client(string.Empty, m_controller.colorOk);
            this.StopCoroutine("co_frame");
            this.StartCoroutine("co_frame");
        });

    }
    //-----------------------------------------------------------
    void Start()
    {
    }
    ///-----------------------------------------------------------
    void Update()
    {
        m_controller.driver.UpdateQueueEvents();
    }
    //-----------------------------------------------------------
    void OnApplicationFocus(bool focus)
    {
    }
    //-----------------------------------------------------------
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            m_controller.driver.Pause();
        }
        else
        {
            m_controller.driver.Resume();
        }
    }
    //-----------------------------------------------------------
    void OnApplicationQuit()
    {
        try
        {
#if UNITY_WEBPLAYER
#else
            m_controller.driver.Stop();
#endif 
        }
        catch (Exception e)
        {
            syvelin.Console.WriteLine(e);
        }
    }
    void OnDisable()
    {
        m_controller.driver.Pause();
    }
    void OnEnable()
    {
        m_controller.driver.Resume();
    }
    //-----------------------------------------------------------
    ///-----------------------------------------------------------
    //-----------------------------------------------------------
    void print_client(string text, Color color)
    {
        text = m_controller.logPrefix + " " + text;

        if (string.IsNullOrEmpty(text))
        {
            m_controller.view.text.text = string.Empty;
            m_controller.view.item.size = m_controller.size;
            m_controller.view.text.Update();
        }
        else
        {
            m_controller.view.text.text = text;
            m_controller.view.text.Update();

            m_controller.view.item.size = new Vector3(
                m_controller.view.text.textBounds.size.x + 0.1f,
                m_controller.size.y,
                m_controller.size.z
            );

            m_controller.view.item.mesh.color = color;
        }

        m_controller.view.item.AlignToScreen(syvelinAlignUtility.EMode.BottomRight);
    }
    //-----------------------------------------------------------
    IEnumerator co_start()
    {
        float duration = 1f;
        float delta = 0f;
        bool bSwap = true;
        Color colorBlend = m_controller.colorInit;
        while (true)
        {
            if (bSwap)
            {
                delta += Time.deltaTime / duration;
                if (delta >= 1)
                {
                    delta = 1f;
                    bSwap = false;
                }
            }
            else
            {
                delta -= Time.deltaTime / duration;
                if (delta <= 0)
                {
                    delta = 0f;
                    bSwap = true;
                }
            }
            colorBlend.a = syvelinAnimatorEase.OutExpo(0f, m_controller.colorInit.a, delta);
            m_controller.view.item.mesh.color = colorBlend;
            yield return null;
        }
    }
    //-----------------------------------------------------------
    IEnumerator co_frame()
    {
        float duration = 1f;
        float delta = 0f;
        Color colorBlend = m_controller.colorOk;
        while (delta <= 1f)
        {
            delta += Time.deltaTime / duration;
            colorBlend.a = syvelinAnimatorEase.OutExpo(0f, m_controller.colorOk.a, delta);
            m_controller.view.item.mesh.color = colorBlend;
            yield return null;
        }
    }
    //-----------------------------------------------------------
    IEnumerator co_resolve_public_ip(object data)
    {
        WWWForm form = new WWWForm();
        form.AddField("data", "{\"serial\":\"" + (string)data + "\"}");
        var www = new WWW(m_controller.driver.urlResolveIP, form);
        yield return www;
        syvelin.Console.WriteLine("[client][data][{\"serial\":\"" + (string)data + "\"}]");
        syvelin.Console.WriteLine("[server][" + www.text.Replace("'", "\"") + "]");
        var jsData = fastJSON.JSON.Parse(www.text.Replace("'", "\"")) as Dictionary<string, object>;
        www.Dispose();
        www = null;
        yield return new WaitForSeconds(1f);
        if (jsData != null)
        {
            syvelin.Console.WriteLine("[" + jsData["remoteip"].ToString() + "]");
            string ip = jsData["remoteip"].ToString();
            if (!string.IsNullOrEmpty(ip))
                if (m_controller.onResolveIP != null)
                    m_controller.onResolveIP(m_controller, ip);
        }
        yield return null;
    }
    //-----------------------------------------------------------
    //-----------------------------------------------------------
}
