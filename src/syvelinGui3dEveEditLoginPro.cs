/*
 * MonoBehaviour that hosts an edit-login controller and runs an EveSearch beside it. Start starts
 * the search, creating one first if the field is null. Update takes at most one queued event per
 * frame and passes the address of a Found event to the controller's onFoundNewEve. OnDestroy stops
 * the search before destroying the controller.
 */
using UnityEngine;

public class syvelinGui3dEveEditLoginPro : MonoBehaviour
{
    private void Awake ()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    private void Start ()
    {
		if (eveSearch != null)
		{
			eveSearch.Start();
		}
		else
		{
			eveSearch = new syvelin.Eden.EveSearch(true);
			eveSearch.Start();
		}
    }

    private void OnDestroy ()
    {
        // Any exception from Stop is logged and swallowed, so _controller.onDestroy still runs.
        try
        {
            if (eveSearch != null)
            {
                eveSearch.Stop();
            }
        }
        catch (System.Exception e)
        {
            syvelin.Console.WriteLine(e);
        }
        _controller.onDestroy();
    }

    private void Update()
    {
		// Only one event is dequeued per frame. Event types other than Found are dropped without
		// action.
		syvelin.Eden.IEdenEvent eEvent = eveSearch.DequeueEvent();
		if (eEvent != null)
		{
			switch (eEvent.eType)
			{
				case syvelin.Eden.EdenEvent.EType.Found:
				{
					if (_controller.onFoundNewEve != null)
					{
						_controller.onFoundNewEve(eEvent.eventFound.address);
					}
				}
				break;
			}
		}
    }

	public syvelinIGui3dEveEditLoginProController syvelinController
	{
		get
		{
			return _controller;
		}
	}




    syvelinGui3dEveEditLoginProController _controller = new syvelinGui3dEveEditLoginProController();
	syvelin.Eden.EveSearch eveSearch = new syvelin.Eden.EveSearch(true);
}
