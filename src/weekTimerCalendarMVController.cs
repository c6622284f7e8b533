/*
 * Binds a WeekTimerCalendar node to its calendar row and to eve. The row's calendar action opens a
 * year calendar popup filled from the node's calendar timers; closing it with back writes the
 * selected days back to the node and destroys the popup. Node changes tagged Model go to eve,
 * while changes tagged Eve refresh the popup only while it is open. Destroy removes the node and
 * edit-mode subscriptions, and row clicks in EditUI mode open the edit-UI controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;
using Gui = syvelin.Unity.Gui;

public class weekTimerCalendarMVController : IBaseMVController
{
	// Properti Node da VIEW
	private WeekTimerCalendar _weekNode;
	private IEveClientController _eve;
	
	private syvelinIGui3dEveRowWeekTimerCalendarProController _weekTimerCalGfx;
	/// <summary>
	/// Year popup; it is set while open and cleared by its back handler or by Destroy.
	/// </summary>
	private syvelinIGui3dEveYearTimerCalendarProController _yearTimerCalendarPopUp;
	private Icon _iconPopUp;
	/// <summary>
	/// Working copy of the node's calendar timers, rebuilt when the popup opens and on eve updates.
	/// </summary>
	private SceneWeekTimerCollectionCalendar timersCalendar;
	
	// Properti di Mediator
	private msSceneController _msSceneController;
	
	private bool popUpisClose = true;

	public weekTimerCalendarMVController(WeekTimerCalendar weekNode, IEveClientController eve, syvelinIGui3dEveRowWeekTimerCalendarProController weekTimerCalGfx, ResourcesManager m_resources, msSceneController msSceneController = null)
	{
		_weekNode = weekNode;
		_eve = eve;
		_weekTimerCalGfx = weekTimerCalGfx;
		// Takes the node's first icon, so the node needs at least one.
		_iconPopUp = weekNode.icons[0];
		
		_msSceneController = msSceneController;
		
		onChangeEditMode(msUtility.editMode);
		msUtility.onChangeEditMode += onChangeEditMode;
		
		// On scene reload the row's GameObject is destroyed if the row is still referenced.
		global::msSceneController.onReloadScene += delegate() { if (_weekTimerCalGfx!=null) GameObject.Destroy( _weekTimerCalGfx.item.gameObject); };
		
		if (_weekNode != null && _weekTimerCalGfx != null)
		{						
			_weekTimerCalGfx.text.text = _weekNode.name;
			_weekNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;			
			_weekNode.onValueChangeCallback += onValueChangeCallback;

			_weekTimerCalGfx.onYearTimerCalendarPopUpClick += delegate(syvelinIGui3dEveRowWeekTimerCalendarProController senderWeek)
			{
				_yearTimerCalendarPopUp = msFactory.CreateYearTimerCalendar(_weekNode.name);
				_yearTimerCalendarPopUp.item.size = new Vector3(Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight );
				_yearTimerCalendarPopUp.item.AlignToScreen( syvelinAlignUtility.EMode.TopLeft );
				_yearTimerCalendarPopUp.item.transform.localPosition = new Vector3(_yearTimerCalendarPopUp.item.transform.localPosition.x, _yearTimerCalendarPopUp.item.transform.localPosition.y, -1.0f);
				_yearTimerCalendarPopUp.item.layer = _weekTimerCalGfx.item.layer;
				
				_yearTimerCalendarPopUp.label = _weekNode.name;
				
				// Each time the popup opens it starts from a fresh copy of the node's calendar
				// timers.
				timersCalendar = new SceneWeekTimerCollectionCalendar(_weekNode.timersCalendar);
				_yearTimerCalendarPopUp.onBackCallback += delegate (syvelinIGui3dEveYearTimerCalendarProController sender)
				{					
					// On back, the working collection is cleared and refilled with every day
					// chosen for each timer index, then given to the node as its new value; after
					// that the popup is destroyed.
					timersCalendar.RemoveAllDays();
					for (int i=0; i<sender.timersCount; ++i)
					{
						List<DateTime> temp = sender.GetTimerDays2(i);
						for (int j=0; j<temp.Count; ++j)
							timersCalendar.SetTimerDayByIndex(i, temp[j]);
					}
					_weekNode.SetValue(timersCalendar);
					GameObject.Destroy(sender.item.gameObject);
					sender = null;
					_yearTimerCalendarPopUp = null;
					
				};
				
				// Days before now fall outside the selectable range.
				_yearTimerCalendarPopUp.calendar.min = DateTime.Now;
				
				// Adds one popup timer per week timer, named as in the collection, and marks its
				// stored days; index 0 is then selected.
				for (int I=0; I<timersCalendar.timerWeekCount; ++I)
				{
					_yearTimerCalendarPopUp.AddTimer(timersCalendar.GetWeekTimerNameByIndex(I));
					List<DateTime> temp = timersCalendar.GetTimerDaysByIndex(I);
					for (int j=0; j<temp.Count; ++j)
						_yearTimerCalendarPopUp.SetTimerDay(I, temp[j]);
				}
				
				_yearTimerCalendarPopUp.currentTimer = 0;
				
				_yearTimerCalendarPopUp.Update();

			};
			
			onGuiBehaviourChangeCallback(_weekNode);
			
			_weekTimerCalGfx.onClickComponentCallback += onBuildOptions;
		}
	}
	
	public WeekTimerCalendar WeekNode
	{
		get { return _weekNode; }
	}
	
	public IEveClientController Eve
	{
		get { return _eve; }
	}
	
	public syvelinIGui3dEveRowWeekTimerCalendarProController WeekTimerCalendarGfx
	{
		get { return _weekTimerCalGfx;}
	}
	
	public syvelinIGui3dBaseController baseGfx
	{
		get { return _weekTimerCalGfx; }
	}
	
	public string referenceID
	{
		get
		{
			// Property della view interface
			if (_weekNode != null) 
				return _weekNode.reference;
			else
				return "-1";
		}
	}

	public void Destroy()
	{
		msUtility.onChangeEditMode -= onChangeEditMode;
		
		if (_weekNode != null)
		{						
			_weekNode.onValueChangeCallback -= onValueChangeCallback;
			_weekNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
		}
		_eve = null;
		_weekNode = null;
		_weekTimerCalGfx = null;
		_yearTimerCalendarPopUp = null;
	}
	
	public void UpdatePresentation()
	{
		if (_weekTimerCalGfx != null)
			_weekTimerCalGfx.Update();
			
		if (_yearTimerCalendarPopUp != null)
			_yearTimerCalendarPopUp.Update();
	}

	private void onGuiBehaviourChangeCallback(Base sender)
	{
		_weekTimerCalGfx.IsHide = sender.isHide;
		_weekTimerCalGfx.IsDisable = sender.isDisable;
	}
	
	/// <summary>
	/// isValid also requires the popup, so Eve updates are ignored while the popup is closed.
	/// </summary>
	private void onValueChangeCallback(Base sender, EChanger eChanger)
	{
		if (!isValid()) return;
		
		switch (eChanger)
		{
			case EChanger.Model:
				_eve.DispatchNodeValue(sender);
				break;
			case EChanger.Eve:
				
				updateYearCalendar();
				
				break;
		}
	}
	
	/// <summary>
	/// Reloads the days from the node into the open popup. It does not add timers; it marks each
	/// stored day on the popup timer with the same index.
	/// </summary>
	private void updateYearCalendar()
	{
		timersCalendar = new SceneWeekTimerCollectionCalendar(_weekNode.timersCalendar);
		
		_yearTimerCalendarPopUp.calendar.min = DateTime.Now;
		
		for (int I=0; I < timersCalendar.timerWeekCount; ++I)
		{
			List<DateTime> temp = timersCalendar.GetTimerDaysByIndex(I);
			for (int j=0; j<temp.Count; j++)
				_yearTimerCalendarPopUp.SetTimerDay(I, temp[j]);
		}
		
		_yearTimerCalendarPopUp.currentTimer = 0;
	}

	/// <summary>
	/// Timer and EditUI put the row into timer mode; Info, Normal and Recording take it out; other
	/// modes change nothing.
	/// </summary>
	private void onChangeEditMode(EEditMode mode)
	{
		switch (mode)
		{
			case EEditMode.Info:
				if (_weekTimerCalGfx != null) _weekTimerCalGfx.isTimerMode = false;
				break;
			case EEditMode.Normal:
				if (_weekTimerCalGfx != null) _weekTimerCalGfx.isTimerMode = false;
				break;
			case EEditMode.Recording:
				if (_weekTimerCalGfx != null) _weekTimerCalGfx.isTimerMode = false;
				break;
			case EEditMode.Timer:
			case EEditMode.EditUI:
				if (_weekTimerCalGfx != null) _weekTimerCalGfx.isTimerMode = true;
				break;
		}
	}
	
	private bool isValid()
	{
		return _weekNode!=null && _eve!=null && _yearTimerCalendarPopUp!=null && _weekTimerCalGfx!=null;
	}
	
	private void onBuildOptions()
	{
		switch (msUtility.editMode)
		{
			case EEditMode.Timer:
				
				break;
			case EEditMode.EditUI:
				editUIMVController _editUIMVController = new editUIMVController(_weekNode, _weekTimerCalGfx, true);
				// Remove deletes the node from its parent and refreshes the current node if a
				// scene controller was given.
				_editUIMVController.onRemoveClicked = delegate(editUIMVController sender) { _weekNode.parent.RemoveChild(_weekNode);  if (_msSceneController!=null) _msSceneController.RefreshCurrentNode();};
				break;
		}
	}
}
