/*
 * Turns a JSON project loaded for one named user into an in-memory tree of device and interface
 * nodes, and defines the node classes that hold each component's live state. Parse loads the
 * document through Data.Eden.LoadProject and checks the required sections. It indexes icon sheets
 * and raw component JSON, builds nodes through parse_component and its wrappers, links parents by
 * UId, builds the user's interface in map or classic style, resolves hide/disable links and
 * finally loads image bytes. Every node is registered by reference through
 * scene_update_component_reference, which also feeds the tag and logic indexes used for lookups.
 * Nodes derive from Base and change value either from incoming frames (EChanger.Eve) or from local
 * setters (EChanger.Model). The temporary JSON maps are emptied once Parse finishes, so the
 * parse_* helpers only work during Parse.
 */
using System;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.IO;
using UnityEngine;
using System.Xml;

using fastJSON;

using syvelin.Storage;

namespace syvelin.Eden
{
/// <summary>
/// Owns a Tree root whose single child is the current Scene. Parse, Destroy and InitWithoutParse
/// each replace that Scene with a new instance, so a Scene reference held from before one of these
/// calls no longer belongs to the tree.
/// </summary>
public class SceneGraph
{	
	#region enums
	/// <summary>
	/// Type tag that each node class returns from its eType override.
	/// scene_update_component_reference checks for WeekTimerCalendar and RemoteScenario.SetValue
	/// checks for RemoteScenario, so changing these members affects those tests.
	/// </summary>
	public enum EType
	{
		Unknown = 0,
		Scene = 1,
		Group = 2,
		Base = 3,
		MainBar = 4,
		TabBar = 5,
		Image = 6,
		Browser = 7,
		BroadcastMessage = 8,
		Switch = 9,
		Pulse = 10, 
		Lock = 11,
		Shutter = 12,
		Slider = 13,
		Tuner = 14,
		Thermostat = 15,
		TimedThermostat = 16,
		Combo = 17,
		Label = 18,
		Info = 19,
		InfoColor = 20,
		InfoText = 21,
		DatePicker = 22,
		IPCamera = 23,
		RGBLight = 24,
		ColorPreset = 25,
		RemoteScenario = 26,
		Chart = 27,
		Scenario = 28,
		Seeker = 29,
		BarGraph = 30, 
		Time = 31,
	    WeekTimer = 32,
	    WeekTimerCalendar = 33,
	    WidgetDimmer = 34,
	    WidgetThermostat = 35,
	    Shell = 36,
	    RemoteControl = 37,
	    KeyPad = 38,
	    NavigationPad = 39,
	    MultimediaDevice = 40,
	    ListView = 41,
	    Web = 42,
	    GoTo = 43,
	    Clima = 44,    
	    CheckIn = 45,
	    TextEntry = 46,
	    Dynamic = 47,
	    Seat = 48,
	    LogicDataTunnel = 49,
	    MediaController = 50,    
	}

	/// <summary>
	/// Parse assigns Row to nodes built from the Components list and to classic entries below level
	/// 1. Top-level classic entries and "level-12" entries get Icon.
	/// </summary>
	public enum EGfxStyle
	{
		Icon = 0,
		Row = 1,
	}

	/// <summary>
	/// The integers match the viewmode field of map-style interface entries:
	/// parse_user_map_component maps -1 to 5 onto these members. Any other number, or a missing
	/// viewmode key, gives Unknown (-2).
	/// </summary>
	public enum EComponentGuiViewMode
	{
		Widget = -1,
		Classic = 0,
		Modal = 1,
		TextOnly = 2,
		Hidden = 3,
		KeepOpened = 4,
		ClassicWithText = 5,
		Unknown = -2,
	}

	/// <summary>
	/// Chosen from the gui/mode text of a switch component: "toggle" gives Normal, "on" gives
	/// SendOnlyOn and "off" gives SendOnlyOff. A missing key or other text keeps the Normal
	/// default.
	/// </summary>
	public enum ESwitchMode
	{
		Normal = 0,
		SendOnlyOn = 1,
	    SendOnlyOff = 2,
	}

	/// <summary>
	/// Shutter.SetValue(IFrame) casts the received byte straight to this enum, so a byte outside
	/// 1..3 gives a value with no member name.
	/// </summary>
	public enum EShutterValue
	{
		Close = 1,
		Stop = 2,
		Open = 3,
	}

	/// <summary>
	/// Seeker.SetValue(IFrame) picks Prev or Next from which scenario reference the frame's
	/// parameter id matches, and picks Play or Stop from a non-zero or zero byte.
	/// </summary>
	public enum ESeekerValue
	{
	    Idle = 0,
	    PrevPlay = 1,
	    PrevStop = 2,
	    NextPlay = 3,
	    NextStop = 4,
	}

	/// <summary>
	/// Taken from the text of a format element in the camera's XML value: "mjpeg" gives Mjpeg,
	/// "jpeg" gives Jpeg, and any other text gives Unknown.
	/// </summary>
	public enum EIPCameraFormat
	{
		Mjpeg = 0,
		Jpeg = 1,
		Unknown = 2,
	}
	#endregion enums

	#region Parse variables
		/// <summary>
		/// Project database path stored by Parse. load_images_from_db passes it with every image
		/// path, so it must stay set until the image loading at the end of Parse has finished.
		/// </summary>
		string 		m_dbPath 	= string.Empty;
	    /// <summary>
	    /// Whole parsed project document (fastJSON objects become Dictionary&lt;string,object&gt;).
	    /// destroy_parse_source_data clears and releases it after parsing.
	    /// </summary>
	    Dictionary<string, object>          m_jsonRoot					= null;
	    /// <summary>
	    /// The Application.iconsPans array. Parse reads each entry into m_mapIconsPans before any
	    /// icon is parsed.
	    /// </summary>
	    List<object>                        m_jsonIconsPans				= null;
	    /// <summary>
	    /// The entry of the Users array whose name equals the userName given to Parse. The
	    /// UI-style, root and interface parsers all read from it, so it must be set before they
	    /// run.
	    /// </summary>
	    Dictionary<string, object>	        m_jsonCurrentUser			= null;
	    /// <summary>
	    /// Raw component JSON keyed by UId string, filled during the first pass of Parse.
	    /// parse_user_*_component and parse_global_component* look up a referenced component's
	    /// type, tags, cache flag, icons and name here. Adding a UId that is already present
	    /// throws, which ends Parse.
	    /// </summary>
	    Dictionary<string, Dictionary<string, object>>  m_jsonComponents			= new Dictionary<string, Dictionary<string, object>>();
	    /// <summary>
	    /// Nodes made by parse_global_component and parse_global_component_wihtout_duplicates,
	    /// keyed by reference. The first variant appends every instance it makes; the second
	    /// returns element 0 when the key exists.
	    /// </summary>
	    Dictionary<string,List<Base>>       m_linkedComponents          = new Dictionary<string, List<Base>>();
	    
    	/// <summary>
    	/// Icon sheet descriptors keyed by sheet id. parse_icon throws for any icon whose srcId is
    	/// missing from this map, so sheets must be indexed before any icon is parsed.
    	/// </summary>
    	Dictionary<string,SourceImage>      m_mapIconsPans				= new Dictionary<string, SourceImage>();
		
		/// <summary>
		/// Map-style nodes whose hide or disable rule names another component, with the referenced
		/// UIds. Parse resolves them after the whole interface exists and hooks each match with
		/// SetLinkWith.
		/// </summary>
		Dictionary<Base,List<string>>       m_gui_linked_components     = new Dictionary<Base, List<string>>();
	#endregion Parse variables
		
		/// <summary>
		/// Tree root. init_members empties it and adds the new Scene as its child.
		/// </summary>
		Tree            m_root	                                        = new Tree();
		/// <summary>
		/// Current Scene. It is replaced rather than reset by init_members, which also calls Init
		/// on the new instance.
		/// </summary>
		Scene           m_scene                                         = null;

		public SceneGraph()
		{	
			
		}
		
		
		#region Utility functions
		/// <summary>
		/// Produces a 32-character uppercase hex MD5 digest of the input. Interface parsers use it
		/// to store access passwords as hashes rather than the JSON text.
		/// </summary>
		public static string CalculateMD5Hash(string input)
		{
		    // step 1, calculate MD5 hash from input
		    MD5 md5 = System.Security.Cryptography.MD5.Create();
		    // ASCII encoding turns every character above 127 into '?', so two passwords that
		    // differ only in non-ASCII characters hash to the same value.
		    byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
		    byte[] hash = md5.ComputeHash(inputBytes);
		 
		    // step 2, convert byte array to hex string
		    StringBuilder sb = new StringBuilder();
		    for (int i = 0; i < hash.Length; i++)
		    {
		        // "X2" writes each byte as exactly two uppercase hex digits with zero padding:
		        // byte 10 becomes "0A" and byte 255 becomes "FF", so 16 bytes always give 32
		        // characters.
		        sb.Append(hash[i].ToString("X2"));
		    }
		    return sb.ToString();
		}
		#endregion Utility functions
		
		#region Scene
		
		/// <summary>
		/// Resets the tree to a fresh Scene. Earlier Scene objects are only detached; any callbacks
		/// or references other code holds on them stay alive.
		/// </summary>
		private void init_members()
		{
			m_root.RemoveAllChildren();
			m_scene = new Scene();
			m_scene.Init();
			m_root.AddChild(m_scene);
		}
		
		/// <summary>
		/// Tree root whose child is the current Scene.
		/// </summary>
		public Tree root
		{
			get
			{
				return m_root;
			}
		}
		
		/// <summary>
		/// Current Scene. Read it again after Parse, Destroy or InitWithoutParse because each one
		/// swaps the instance.
		/// </summary>
		public Scene scene
		{
			get
			{
				return m_scene;
			}
		}

		/// <summary>
		/// Builds an empty scene for use without a project: only the shell is named and registered,
		/// under a fixed reference, so reference lookups for it work without any JSON.
		/// </summary>
		public void InitWithoutParse()
		{
			init_members();
			
			m_scene.shell.name			= "shell";
			m_scene.shell.reference	= "999999";
			scene_update_component_reference(m_scene.shell.reference,m_scene.shell);
		}
		
		/// <summary>
		/// Builds the scene for one user from the project at dbPath. Order matters: sheets and raw
		/// component JSON are indexed first, then component nodes are created, then the interface
		/// is parsed, then links are resolved and images are loaded. Any exception is only written
		/// to the console, so a failed parse leaves whatever was built so far and the caller
		/// receives no error.
		/// </summary>
		public void Parse(string dbPath, string userName)
		{
			try
			{
				// Drops earlier parse data and creates a fresh Scene, so calling Parse twice does
				// not merge two projects.
				Destroy();
				
				m_dbPath		= dbPath;
				// If the loaded text is not a JSON object, the 'as' cast yields null and the next
				// check throws.
				m_jsonRoot		= JSON.Parse(Data.Eden.LoadProject(m_dbPath)) as Dictionary<string, object>;
				if(m_jsonRoot == null)
				{
					throw new syvelinException(EError.Failed,"No root node found");
				}
				
				// Application, Components and Users are each required; a missing section throws
				// and ends the parse before any node is made.
				Dictionary<string, object> jsonApplication = null;
				if(m_jsonRoot.ContainsKey("Application"))
				{
					jsonApplication = m_jsonRoot["Application"] as Dictionary<string, object>;
				}
				else
				{
					throw new syvelinException(EError.Failed,"No Application node found");
				}
				
				// Parse icons pans
				if(jsonApplication.ContainsKey("iconsPans"))
				{
					// A non-array iconsPans value gives null here and makes the sheet loop below
					// throw.
					m_jsonIconsPans = jsonApplication["iconsPans"] as List<object>;
				}
				else
				{
					throw new syvelinException(EError.Failed,"No Application -> iconsPans node found");
				}
				
				// Parse compenents
				List<object> jsonComponents = null;
				if(m_jsonRoot.ContainsKey("Components"))
				{
					jsonComponents	= m_jsonRoot ["Components"] as List<object>;
				}
				else
				{
					throw new syvelinException(EError.Failed,"No Components node found");
				}			
				
				// Find user
				List<object> jsonUsers = null;
				if(m_jsonRoot.ContainsKey("Users"))
				{
					jsonUsers	= m_jsonRoot ["Users"] as List<object>;	
				}
				else
				{
					throw new syvelinException(EError.Failed,"No Users node found");
				}			
				
				// On a match the loop breaks with m_jsonCurrentUser still set; otherwise it is
				// reset to null, so after the loop it is null only when no user matched.
				// String.Equals here is ordinal and case sensitive, and a null userName throws.
				for(int i=0; i<jsonUsers.Count;i++)
				{
					m_jsonCurrentUser	= jsonUsers[i] as Dictionary<string, object>;
					if(m_jsonCurrentUser.ContainsKey("name") && userName.Equals(m_jsonCurrentUser["name"].ToString()))
					{
						break;
					}
					m_jsonCurrentUser	= null;
				}
				
				// This clears the same list object that sits inside m_jsonRoot, so other users'
				// entries disappear from the parsed document as well.
				jsonUsers.Clear();	
				jsonUsers = null;
			
				if(m_jsonCurrentUser == null)
				{
					throw new syvelinException(EError.Failed,"User " + userName + " node found");
				}
				
				// Each sheet entry must have id, path and pathSelected keys, because the
				// Dictionary indexer throws KeyNotFoundException on a missing key.
				for(int i=0; i<m_jsonIconsPans.Count; i++)
				{
					Dictionary<string, object>	jsonIconPan		= m_jsonIconsPans[i] as Dictionary<string, object>;

					SourceImage image = new SourceImage();
					
					image.id			= jsonIconPan["id"] as string;
					image.path			= jsonIconPan["path"] as string;
					image.pathSelected	= jsonIconPan["pathSelected"] as string;
					
					// When two sheets share an id, the later entry replaces the earlier one.
					if(m_mapIconsPans.ContainsKey(image.id))
					{
						m_mapIconsPans[image.id]	= image;
					}
					else
					{
						m_mapIconsPans.Add(image.id,image);
					}
					
					// Only entries with a Pan object are marked as icon sheets. Their params give
					// the whole sheet's pixel size and the single icon size; any size key that is
					// absent stays 0.
					if(jsonIconPan.ContainsKey("Pan"))
					{
						image.isIcons 	= true;
						Dictionary<string, object>	jsonPan = jsonIconPan["Pan"] as  Dictionary<string, object>;
						if(jsonPan.ContainsKey("params"))
						{
							Dictionary<string, object>	jsonParams = jsonPan["params"] as Dictionary<string, object>;
							if(jsonParams.ContainsKey("imgHeight"))
							{
								// int.Parse uses the current culture, which only matters for
								// values that are not plain integers.
								image.imageSize.h	= int.Parse(jsonParams["imgHeight"].ToString());
							}
							if(jsonParams.ContainsKey("imgWidth"))
							{
								image.imageSize.w	= int.Parse(jsonParams["imgWidth"].ToString());
							}
							if(jsonParams.ContainsKey("iconsHeight"))
							{
								image.iconsSize.h	= int.Parse(jsonParams["iconsHeight"].ToString());
							}
							if(jsonParams.ContainsKey("iconsWidth"))
							{
								image.iconsSize.w	= int.Parse(jsonParams["iconsWidth"].ToString());
							}
						}
					}
				}
				
				/*
				 * Add 12 global color preset
				 */
				for(int i=0; i<12; i++)
				{
					// Adds twelve presets whose references are 10000 + i + 1, so i = 0 gives
					// "10001" and i = 11 gives "10012". Each is registered so frames for those
					// references reach it.
					ColorPreset colorPreset			= new ColorPreset(m_scene);
					colorPreset.name				= "Global Color Preset " + (i+1);					
					colorPreset.reference			= (10000 + i + 1).ToString();

					m_scene.colorPresets.Add(colorPreset);
					scene_update_component_reference(colorPreset.reference, colorPreset);
				}
				
				
				/*
				 * Add system broadcast message
				 */
				m_scene.systemBroadcastMessage.name										= "systemBroadcastMessage";
				// Registered before the project's components. Because GetComponentByReference
				// returns the first node under a reference, this node wins over any later node
				// with the same reference.
				m_scene.systemBroadcastMessage.reference								= (1010022).ToString();
				scene_update_component_reference(m_scene.systemBroadcastMessage.reference,m_scene.systemBroadcastMessage);
				
				/*
				 * Parse components
				 */	
				Dictionary<string,Base>         lookupTable     = new Dictionary<string, Base>();
				// Maps each created node's reference to its parentUId, or to an empty string when
				// it has none. Children are attached only after every node exists, so a child may
				// appear before its parent in the array.
				Dictionary<string,string>       lookupTableNodes     = new Dictionary<string, string>();
				for(int i=0; i<jsonComponents.Count; i++)
				{
					Dictionary<string, object>	jsonCurrentComponent     	= jsonComponents[i] as  Dictionary<string, object>;
					// currentType holds the component's UId text, not its type. The type is read
					// separately into componentType.
					string currentType		                        = jsonCurrentComponent["UId"].ToString();
                    
                    // Entries with an empty UId or "none" in any case are not indexed, so
                    // interface references to them cannot resolve. A repeated UId makes Add throw,
                    // which aborts Parse.
                    if (!string.IsNullOrEmpty(currentType) && !string.Equals("none", currentType, StringComparison.CurrentCultureIgnoreCase))
                    {
                        m_jsonComponents.Add(currentType, jsonCurrentComponent);
                    }
                    else
                    {
                        Console.WriteLine("NONE!!!!!!!!!!!!!!!!");
                    }

				    string componentType                            = jsonCurrentComponent["type"].ToString();

                    // weektimer, shell and logicdatatunnel are handled here directly; wait and
                    // label entries get no node in this pass. Every other type goes through
                    // parse_scene_component.
                    switch(componentType)
                    {
                        case "weektimer": 
			            {
    						// Week timers are built directly rather than through parse_component,
    						// and they are stored in m_scene.weekTimers. That Dictionary.Add
    						// throws on a repeated reference.
    						WeekTimer  node	        = new WeekTimer(m_scene);
    						
						    node.Init();
						    node.name				= jsonCurrentComponent ["name"].ToString();
						    node.reference		    = jsonCurrentComponent ["UId"].ToString();
                            
                            if(jsonCurrentComponent.ContainsKey("gui/default"))
						    {
        					    // bool.Parse accepts "true" or "false" in any case and throws for
        					    // any other text.
        					    node.isDefault      = bool.Parse(jsonCurrentComponent["gui/default"].ToString());
						    }

                            // Parse icons
						    List<object>  	jsonIcons	    	= jsonCurrentComponent ["icons"] as List<object>;
						    // The icons key is required here; its absence throws and ends Parse.
						    for(int y=0; y<jsonIcons.Count; y++)
						    {	
							    node.icons.Add(parse_icon(jsonIcons[y] as Dictionary<string, object>,node));	                        
						    }
        					
						    m_scene.weekTimers.Add(node.reference, node);
                            scene_update_component_reference(node.reference, node);

                            uint tid        = 0;
                            // Only references that parse as uint get an entry in the scene timer
                            // collection, using that number as timer id ("1234" gives 1234). A
                            // non-numeric reference still yields a node but has no timer week.
                            if(uint.TryParse(node.reference, out tid))
                            {
                                m_scene.timers.AddTimerWeek(node.name, tid, node.isDefault);
                            }
			            }
			            break; // case weektimer
			            
			            case "shell": 
			            {						    
						    // Fills the scene's single built-in shell instead of creating a node.
						    // Each shell entry adds more icons to it and registers it again, so
						    // with several entries its name and reference come from the last one.
						    m_scene.shell.name				    = jsonCurrentComponent ["name"].ToString();
						    m_scene.shell.reference	            = jsonCurrentComponent ["UId"].ToString();
            				
						    List<object>  						jsonIcons	    	    = jsonCurrentComponent ["icons"] as List<object>;
						    for(int y=0; y<jsonIcons.Count; y++)
						    {	
							    m_scene.shell.icons.Add(parse_icon(jsonIcons[y] as Dictionary<string, object>,m_scene.shell));	                        
						    }
						    
						    scene_update_component_reference(m_scene.shell.reference,m_scene.shell);
			            }
			            break; // case shell
			            case "logicdatatunnel": 
			            {						    
						    // Same single-instance handling as the shell, applied to the scene's
						    // built-in logic data tunnel.
						    m_scene.logicDataTunnel.name				    = jsonCurrentComponent ["name"].ToString();
						    m_scene.logicDataTunnel.reference	            = jsonCurrentComponent ["UId"].ToString();
            				
						    List<object>  						jsonIcons	    	    = jsonCurrentComponent ["icons"] as List<object>;
						    for(int y=0; y<jsonIcons.Count; y++)
						    {	
							    m_scene.logicDataTunnel.icons.Add(parse_icon(jsonIcons[y] as Dictionary<string, object>,m_scene.logicDataTunnel));	                        
						    }
						    
						    scene_update_component_reference(m_scene.logicDataTunnel.reference,m_scene.logicDataTunnel);
			            }
			            break; // case logicdatatunnel
                        // No node is made here, but the raw JSON stays in m_jsonComponents, so
                        // interface entries that reference a wait component can still be built
                        // later.
                        case "wait":
                        
                        break;
                        
                        // Labels are only built when the interface references them;
                        // parse_component handles "label" there.
                        case "label":
                        
                        break; // case label
                        
                        default:
                        
                            // Entries with the UId "eve-extra" are indexed but get no node.
                            if(currentType != "eve-extra")
                            {
							    // A null result from parse_scene_component makes the reference
							    // read below throw, and that ends Parse through the outer catch.
							    // lookupTable.Add also throws on a repeated reference.
							    Base plugable                   = parse_scene_component(currentType, componentType, jsonCurrentComponent);
                                lookupTable.Add(plugable.reference, plugable);

                                string parentUiTag              = string.Empty;

    				            // Nodes with a parent are attached later; nodes without one go
    				            // directly under the scene's componentsFolder.
    				            if(jsonCurrentComponent.ContainsKey("parentUId"))
    				            {
    				                parentUiTag                     = jsonCurrentComponent["parentUId"].ToString();
    				            }
    				            else
    				            {
    				                m_scene.componentsFolder.AddChild(plugable);
    				            } 

                                lookupTableNodes.Add(plugable.reference,parentUiTag);
    				        }
                        break; // default
                    }
				}

                // Attaches each child to its parent. A parentUId that names no created node leaves
                // the child outside the folder and the tree, although it stays registered by
                // reference.
                foreach(KeyValuePair<string,string> entry in lookupTableNodes)
                {                
                    // Is the parent node present ?
                    if(lookupTable.ContainsKey(entry.Value))
                    {
                        Base parent     = lookupTable[entry.Value];
                        parent.AddChild(lookupTable[entry.Key]);
                    }
                }
                lookupTable.Clear();
                lookupTable             = null;

                lookupTableNodes.Clear();
                lookupTableNodes        = null;
				
				/*
				 * Clear wasted vars 
				 */
				jsonComponents.Clear();	
				jsonComponents = null;
				
				// Empties the image registry filled while creating component nodes. The load loop
				// at the end therefore only fetches images that the root and interface parsing
				// register again.
				m_scene.images.Clear();
				
				/*
				 * Parse ui
				 */

				parse_user_ui_style();	
				parse_user_root();				
				parse_user_ui();
				
				// Runs after the whole interface exists so every referenced component can be
				// found. References that resolve to nothing are skipped silently.
				foreach(Base item in m_gui_linked_components.Keys)
				{
					List<string>	temp = new List<string>();
					if(m_gui_linked_components.TryGetValue(item,out temp))
					{
						foreach(string key in temp)
						{
							// Returns the first node registered with exactly this reference.
							Base component = scene.GetComponentByReference(key);
							if(component != null)
							{
                                item.SetLinkWith(component);
							}
						}
					}
				}
				
				// Every registered calendar node gets the scene's full timer collection. This must
				// follow the component pass, which is where week timers are added to
				// m_scene.timers.
				foreach(string key in m_scene.weekTimersCalendars.Keys)
				{
                    if(m_scene.components.ContainsKey(key))
                    {
    				    List<Base> components = m_scene.components[key];
    				    for(int i=0; i<components.Count; i++)
    				    {
    				        WeekTimerCalendar item = components[i] as WeekTimerCalendar;
    				        if(item != null)
    				        {
    				            item.SetWeekTimerCollection(m_scene.timers);
    				        }
    				    }
				    }
				}
				
				// Frees the JSON and temporary maps; the parse_global_component helpers find
				// nothing after this point.
				destroy_parse_source_data();
				
				// Fills byte data for every registered image. load_images_from_db throws on a
				// failed load, which the outer catch stops, so images after the failing one are
				// not loaded.
				foreach(KeyValuePair<string,SourceImage> entry in m_scene.images)
				{
				    load_images_from_db(entry.Value);
				}
			}
			catch(Exception e)
			{
				Console.WriteLine(e);
			}
		}
		
		
		/// <summary>
		/// Empties the parse state and installs a fresh, initialized Scene. Errors are only logged.
		/// </summary>
		public void Destroy()
		{
			try
			{
				destroy_parse_source_data();
				init_members();		
			}
			catch(Exception e)
			{
				Console.WriteLine(e);
			}
		}
		
		#endregion Scene
		
		#region Parse functions
	
		private Base parse_component(string type, Dictionary<string, object> jsonRefComponet)
	    {
	    	// Creates and initializes the node class chosen by the type string and copies its
	    	// type-specific settings from the component JSON. An unlisted or empty type gives an
	    	// Unknown node. When a case throws before node is assigned, the exception is logged
	    	// and null is returned. Callers that found no JSON pass an empty type and a null
	    	// dictionary, which the usertitle check at the end allows for.
	    	Base node	= null;
	    	
	    	try
	    	{
		    	switch(type)
		      	{
		      		case "access_control_checkin":
		      		{
		      			CheckIn doc = new CheckIn(m_scene);		      			
		      			
		      			doc.Init();
		      			
		      			node = doc;
		      		}
		      		break; // case access_control_checkin
		      		
					case "group":
					{
		      			Group doc = new Group(m_scene);
		      			
		      			doc.Init();
		      			
		      			node = doc; 						
					}
					break; // case group
					
					// reversed is required: if it is missing, bool.Parse or the indexer throws
					// before node is assigned, so this component comes back as null.
					case "switch": 
					{
		      			Switch doc = new Switch(m_scene);
		      			
		      			doc.Init();

						doc.reversed		= bool.Parse(jsonRefComponet["reversed"].ToString());
						
						if(jsonRefComponet.ContainsKey("gui/mode"))
						{
							string mode	= jsonRefComponet["gui/mode"].ToString();
							switch(mode)
							{
							case "toggle":
								doc.switchMode	= ESwitchMode.Normal;
								break;
							case "on":
								doc.switchMode	= ESwitchMode.SendOnlyOn;
								break;
							case "off":
								doc.switchMode	= ESwitchMode.SendOnlyOff;
								break;
							}
						}
		      			
		      			node = doc; 						
					}
					break; // case switch
					
					case "goto":
					{
		      			GoTo doc = new GoTo(m_scene);
		      			
		      			doc.Init();
		      			
		      			// int.TryParse writes 0 to its out value when parsing fails, so an
		      			// unparsable menu or tab id ends up as 0, not -1. Both keys are required.
		      			int x = -1;
		      			int.TryParse(jsonRefComponet["gui/menu_item_id"].ToString(), out x);
		      			
		      			int y = -1;
		      			int.TryParse(jsonRefComponet["gui/tab_item_id"].ToString(), out y);
                        
						doc.x			= x;
						doc.y			= y;
		      			
		      			node = doc; 						
					}
					break; // case goto
					
					case "lock":
					{
		      			Lock doc = new Lock(m_scene);
		      			
		      			doc.Init();
		      			
						doc.reversed	        = bool.Parse(jsonRefComponet["reversed"].ToString());

						// The lock password is kept as the raw JSON text; it does not go through
						// CalculateMD5Hash.
						doc.password	        = jsonRefComponet["password"].ToString();
		      			
		      			node = doc; 						
					}
					break; // case lock

					case "pulse":
					{
		      			Pulse doc = new Pulse(m_scene);
		      			
		      			doc.Init();
		      			
						doc.reversed	        = bool.Parse(jsonRefComponet["reversed"].ToString());
		      			
		      			node = doc; 						
					}
					break; // case pulse
					
					case "shutter":
					{
		      			Shutter doc = new Shutter(m_scene);
		      			
		      			doc.Init();
		      			
		      			node = doc; 						
					}
					break; // case shutter
										
					case "slider":
					{
		      			Slider doc = new Slider(m_scene);
		      			
		      			doc.Init();
		      			
						// Every slider setting is optional. Floats are parsed with
						// InvariantCulture, so "0.5" is read with a dot on any device locale.
						if(jsonRefComponet.ContainsKey("nolabel"))
						{
							doc.noLabel	= bool.Parse(jsonRefComponet["nolabel"].ToString());
						}
						
						if(jsonRefComponet.ContainsKey("min"))
						{
							doc.min		= float.Parse(jsonRefComponet["min"].ToString(),CultureInfo.InvariantCulture);
						}
						
						if(jsonRefComponet.ContainsKey("max"))
						{
							doc.max		= float.Parse(jsonRefComponet["max"].ToString(),CultureInfo.InvariantCulture);
						}
						
						if(jsonRefComponet.ContainsKey("step"))
						{
							doc.step	= float.Parse(jsonRefComponet["step"].ToString(),CultureInfo.InvariantCulture);
						}
						
						if(jsonRefComponet.ContainsKey("suffix"))
						{
							doc.suffix	= jsonRefComponet["suffix"].ToString();
						}

						if(jsonRefComponet.ContainsKey("digits"))
						{
							doc.digits	= int.Parse(jsonRefComponet["digits"].ToString());
						}
						
						if(jsonRefComponet.ContainsKey("values"))
						{
							// Each range adds a pair (start, end) with end = to / 100, and each
							// end becomes the next start. For example values [{to:30},{to:100}]
							// give ranges 0, 0.3, 0.3, 1.0. Every entry needs a "to" key.
							List<object> rangesValue = jsonRefComponet["values"] as List<object>;
							
							float	from = 0;
							for(int i=0; i<rangesValue.Count; i++)
							{
								Dictionary<string, object> jsonRange	= rangesValue[i] as Dictionary<string, object>;
								doc.ranges.Add(from);
								from		= float.Parse(jsonRange["to"].ToString(),CultureInfo.InvariantCulture) / 100;
								doc.ranges.Add(from);
							}
						}
		      			
		      			node = doc; 						
					}
					break; // case slider

					case "combo":
					{
		      			Combo doc = new Combo(m_scene);
		      			
		      			doc.Init();

						// read-only is required and matches "true" in any case; any other text
						// gives false.
						string t = jsonRefComponet["read-only"].ToString();
						if ( t.ToLower() == bool.TrueString.ToLower() )
						{
							doc.onlyView = true;
						}
						else
						{
							doc.onlyView = false;
						}
		
						
						// values is required. Entries without a description are skipped, so a
						// description's index can differ from its entry's position in values.
						List<object>  	jsonDescriptions	    	= jsonRefComponet["values"] as List<object>;
						for(int y=0; y<jsonDescriptions.Count; y++)
						{	
							Dictionary<string, object>						jsonDescription      			= jsonDescriptions[y] as Dictionary<string, object>;
							
							if(jsonDescription.ContainsKey("description"))
			      			{
	      						doc.descriptions.Add(jsonDescription["description"].ToString());
			      			}
						}
		      			
		      			node = doc; 						
					}
					break; // case combo
					
					case "label":
					{
		      			Label doc = new Label(m_scene);
		      			
		      			doc.Init();
		      			
		      			node = doc; 						
					}
					break; // case label
					
					case "mediacontroller":
					{
		      			MediaController doc = new MediaController(m_scene);
		      			
		      			doc.Init();
	      			
						if(jsonRefComponet.ContainsKey("gui/udndevice"))
						{
							doc.udnDefaultDevice	= jsonRefComponet["gui/udndevice"].ToString();
						}
		      			
		      			node = doc;
					}
					break; // case mediacontroller
					
					// The gateway key is required. "eve-gui" in any case gives a Label; any other
					// gateway gives an Info. Both read the same textFormat block.
					case "info":
					{
		                Info infoDoc = null;
		                Label labelDoc = null;
		                              
                        //if it is o Text scenario with labels
                        if (jsonRefComponet["gateway"].ToString().Equals("eve-gui", StringComparison.CurrentCultureIgnoreCase))
                        {
                            labelDoc = new Label(m_scene);
                            labelDoc.Init();
                        }
                        else // infos
                        {
                            infoDoc = new Info(m_scene);
                            infoDoc.Init();                            
                        }

						// textFormat and its format list are optional. Each format needs decimals,
						// digits, div and suffix. byte.Parse rejects values above 255 or below 0.
						// div is parsed with the current culture, unlike the float settings that
						// use InvariantCulture.
						if(jsonRefComponet.ContainsKey("textFormat"))
						{
							List<object> currentTextFormatList  = null;
							Dictionary<string, object> jsonCurrentComponet    	   = jsonRefComponet ["textFormat"] as Dictionary<string, object>;
							
							if(jsonCurrentComponet != null)
							{
								if(jsonCurrentComponet.ContainsKey("format"))
								{
									currentTextFormatList					= jsonCurrentComponet["format"] as List<object>;
								}
								
								if(currentTextFormatList != null)
								{
									for(int y=0; y<currentTextFormatList.Count; y++)
									{									
										Dictionary<string, object> jsonCurrentFormat    	   = currentTextFormatList[y] as Dictionary<string, object>;
										TextFormat currentFormatData	= new TextFormat();
										
										currentFormatData.decimals		= byte.Parse(jsonCurrentFormat["decimals"].ToString());
										currentFormatData.digits		= byte.Parse(jsonCurrentFormat["digits"].ToString());
										currentFormatData.divisor		= double.Parse(jsonCurrentFormat["div"].ToString());
										currentFormatData.suffix		= jsonCurrentFormat["suffix"].ToString();
										
										if (labelDoc != null)
										{
										    labelDoc.TextFormat.Add(currentFormatData);
										}
									    else if (infoDoc != null) 
									    {
										    infoDoc.TextFormat.Add(currentFormatData);
										}
									}
								}
							}
						}
                        if (labelDoc != null)
                        {
                            node = labelDoc;
                        }
                        else if (infoDoc != null)
                        {
                             node = infoDoc;
                        }
					}
					break; // case info
					
					case "info-color":
					{
		      			InfoColor doc = new InfoColor(m_scene);
		      			
		      			doc.Init();
		      			
		      			// Expects "#RRGGBB" with the '#' removed; each two-digit pair is read as
		      			// hex. "#FF8000" gives r 255, g 128, b 0, and alpha is fixed at 255. A
		      			// string shorter than six digits makes Substring throw.
		      			var color0Str	= jsonRefComponet["color-0"].ToString().Replace("#",string.Empty);
		      			var color1Str	= jsonRefComponet["color-1"].ToString().Replace("#",string.Empty);
		      			
		      			doc.color0.r	= Convert.ToByte(color0Str.Substring(0,2), 16); 
		      			doc.color0.g	= Convert.ToByte(color0Str.Substring(2,2), 16);
		      			doc.color0.b	= Convert.ToByte(color0Str.Substring(4,2), 16);
		      			doc.color0.a	= 255;
		      			
		      			doc.color1.r	= Convert.ToByte(color1Str.Substring(0,2), 16); 
		      			doc.color1.g	= Convert.ToByte(color1Str.Substring(2,2), 16);
		      			doc.color1.b	= Convert.ToByte(color1Str.Substring(4,2), 16);
		      			doc.color1.a	= 255;
		      			
		      			node = doc;
					}
					break; // case info-color
					
					case "info-text":
					{
		      			InfoText doc = new InfoText(m_scene);
		      			
		      			doc.Init();

		      			// Same color decoding as info-color, plus the two required texts text-0
		      			// and text-1.
		      			var color0Str	= jsonRefComponet["color-0"].ToString().Replace("#",string.Empty);
		      			var color1Str	= jsonRefComponet["color-1"].ToString().Replace("#",string.Empty);
		      			
		      			doc.color0.r	= Convert.ToByte(color0Str.Substring(0,2), 16); 
		      			doc.color0.g	= Convert.ToByte(color0Str.Substring(2,2), 16);
		      			doc.color0.b	= Convert.ToByte(color0Str.Substring(4,2), 16);
		      			doc.color0.a	= 255;
		      			
		      			doc.color1.r	= Convert.ToByte(color1Str.Substring(0,2), 16); 
		      			doc.color1.g	= Convert.ToByte(color1Str.Substring(2,2), 16);
		      			doc.color1.b	= Convert.ToByte(color1Str.Substring(4,2), 16);
		      			doc.color1.a	= 255;
		      			
		      			
		      			doc.text0		= jsonRefComponet["text-0"].ToString();
		      			doc.text1		= jsonRefComponet["text-1"].ToString();
		      			
		      			
		      			node = doc; 						
					}
					break; // case info-text
					
					// Same optional settings as slider, without the ranges list.
					case "tuner":
					{
		      			Tuner doc = new Tuner(m_scene);
		      			
		      			doc.Init();
		      			
						if(jsonRefComponet.ContainsKey("nolabel"))
						{
							doc.noLabel	= bool.Parse(jsonRefComponet["nolabel"].ToString());
						}
						
						if(jsonRefComponet.ContainsKey("min"))
						{
							doc.min		= float.Parse(jsonRefComponet["min"].ToString(),CultureInfo.InvariantCulture);
						}
						
						if(jsonRefComponet.ContainsKey("max"))
						{
							doc.max		= float.Parse(jsonRefComponet["max"].ToString(),CultureInfo.InvariantCulture);
						}
						
						if(jsonRefComponet.ContainsKey("step"))
						{
							doc.step	= float.Parse(jsonRefComponet["step"].ToString(),CultureInfo.InvariantCulture);
						}
						
						if(jsonRefComponet.ContainsKey("suffix"))
						{
							doc.suffix	= jsonRefComponet["suffix"].ToString();
						}

						if(jsonRefComponet.ContainsKey("digits"))
						{
							doc.digits	= int.Parse(jsonRefComponet["digits"].ToString());
						}
		      			
		      			node = doc; 						
					}
					break; // case tuner
						
					case "thermostat":
					{
		      			Thermostat doc = new Thermostat(m_scene);
		      			
		      			doc.Init();
		      			
		      			// Sets defaults of 5 to 40 in steps of 0.5 before the optional JSON values
		      			// override them.
		      			doc.min = 5f;
		      			doc.max = 40f;
		      			doc.step = 0.5f;
		      			if(jsonRefComponet.ContainsKey("min"))
						{
							doc.min		= float.Parse(jsonRefComponet["min"].ToString(),CultureInfo.InvariantCulture);
						}
						
						if(jsonRefComponet.ContainsKey("max"))
						{
							doc.max		= float.Parse(jsonRefComponet["max"].ToString(),CultureInfo.InvariantCulture);
						}
						
						if(jsonRefComponet.ContainsKey("step"))
						{
							doc.step	= float.Parse(jsonRefComponet["step"].ToString(),CultureInfo.InvariantCulture);
						}
		      			
		      			node = doc; 						
					}
					break; // case thermostat
					case "timed-thermostat":
					{
		      			TimedThermostat doc = new TimedThermostat(m_scene);
		      			
		      			doc.Init();
		      			
		      			// Same defaults and overrides as the plain thermostat.
		      			doc.min = 5f;
		      			doc.max = 40f;
		      			doc.step = 0.5f;

		      			if(jsonRefComponet.ContainsKey("min"))
						{
							doc.min		= float.Parse(jsonRefComponet["min"].ToString(),CultureInfo.InvariantCulture);
						}
						
						if(jsonRefComponet.ContainsKey("max"))
						{
							doc.max		= float.Parse(jsonRefComponet["max"].ToString(),CultureInfo.InvariantCulture);
						}
						
						if(jsonRefComponet.ContainsKey("step"))
						{
							doc.step	= float.Parse(jsonRefComponet["step"].ToString(),CultureInfo.InvariantCulture);
						}
		      			
		      			node = doc; 						
					}
					break; // case timed-thermostat
					case "datepicker":
					{
		      			DatePicker doc = new DatePicker(m_scene);
		      			
		      			doc.Init();

		      			node = doc; 						
					}
					break; // case datepicker
					
					case "ipcamera":
					{
		      			IPCamera doc = new IPCamera(m_scene);
		      			
		      			doc.Init();

		      			node = doc; 						
					}
					break; // case ipcamera

					case "web":
					{
		      			Web doc = new Web(m_scene);
		      			
		      			doc.Init();

		      			node = doc; 						
					}
					break; // case web

					case "rgb-light":
					{
		      			RGBLight doc = new RGBLight(m_scene);
		      			
		      			doc.Init();
		      			
					    // node is set before the optional power switch is read, so a failure in
					    // that part still returns the light.
					    node                = doc;
		      			
					    if(jsonRefComponet.ContainsKey("gui/switch"))
					    {
			                string vpSwitchUid	= jsonRefComponet["gui/switch"].ToString();
        				    
                            uint tempID         = 0;
                            // Only a numeric gui/switch value creates the companion Switch,
                            // registered under that reference. A non-numeric or missing value
                            // leaves virtualPower null.
                            if(uint.TryParse(vpSwitchUid, out tempID))
                            {
                                Switch virtualPower             = new Switch(m_scene);
                                virtualPower.Init();
                                virtualPower.reference          = vpSwitchUid;
                                doc.virtualPower                = virtualPower;
                                scene_update_component_reference(doc.virtualPower.reference,doc.virtualPower);                                
                            }
		      			}
					}
					break; // case rgb-light

					case "scenario":
					{
		      			Scenario doc = new Scenario(m_scene);
		      			
		      			doc.Init();
		      			
                        // gateway is required. With no ghost list, isHardware is true unless the
                        // gateway is "eve-ghost". With a ghost list, it is true only when the list
                        // is empty and the gateway is not "eve-ghost". For example, a gateway
                        // "eve-hw" with ghost [x] gives false.
                        string strGateway = jsonRefComponet["gateway"].ToString();

                        List<object> ghost = null;
                        if (jsonRefComponet.ContainsKey("ghost"))
                        {
                            ghost = jsonRefComponet["ghost"] as List<object>;
                        }

                        if (ghost == null)
                        {
                            doc.isHardware = !strGateway.Equals("eve-ghost", StringComparison.OrdinalIgnoreCase);
                        }
                        else
                        {
                            doc.isHardware = (ghost.Count == 0 && !strGateway.Equals("eve-ghost", StringComparison.OrdinalIgnoreCase));
                        }
                        
		      			node = doc; 						
					}
					break; // case scenario

					case "remoteScenario":
					{
		      			RemoteScenario doc = new RemoteScenario(m_scene);
		      			
		      			doc.Init();

		      			node = doc; 						
					}
					break; // case RemoteScenario
					
					case "seeker":
					{
		      			Seeker doc = new Seeker(m_scene);
		      			
		      			doc.Init();
		      			
						// The widget/components key must exist, because the indexer throws; only
						// its first two entries are used, as the previous and next scenario
						// references.
						List<object>  						jsonArtefacts	    	    = jsonRefComponet ["widget/components"] as List<object>;
						if(jsonArtefacts != null && jsonArtefacts.Count >= 2)
						{
							doc.prev.reference	= jsonArtefacts[0].ToString();
							doc.next.reference	= jsonArtefacts[1].ToString();
							
							// Each reference is registered twice: once with the inner Scenario and
							// once with the Seeker, so frames for either reference also reach the
							// Seeker. GetComponentByReference still returns the inner Scenario,
							// because it matches on the node's own reference.
							scene_update_component_reference(doc.prev.reference,doc.prev);
							scene_update_component_reference(doc.next.reference,doc.next);
							
						    scene_update_component_reference(doc.prev.reference,doc);
						    scene_update_component_reference(doc.next.reference,doc);

						}
		      			
		      			node = doc; 						
					}
					break; // case seeker

					/*
					 * Navigation pad. With this component is strongly suggested to 
					 * define the depending events to.
					 */
					case "navigationpad":
					{
		      			NavigationPad doc = new NavigationPad(m_scene);
		      			
		      			doc.Init();    
		      			
		      			// Read repeat time
		      			float			repeatTime	= -1;
		      			// gui/repeattime is required. A parsed value is divided by 10, so "5"
		      			// gives 0.5. When parsing fails the pad keeps its default -1.
		      			string	strRepeatTime		= jsonRefComponet["gui/repeattime"].ToString();
		      			if(float.TryParse(strRepeatTime, out repeatTime))
		      			{
		      				doc.repeatTime			= repeatTime / 10;
		      			}
		      			
		      			// Read Buttons
		      			string[]		buttons		= new string[]{"gui/up","gui/down","gui/left","gui/right","gui/ok","gui/f1","gui/f2","gui/f3","gui/f4","gui/preset1","gui/preset2","gui/preset3","gui/preset4","gui/preset5","gui/preset6"};
		      			// Each button key that is present is resolved as a global component;
		      			// "none" in any case stores null.
		      			for(int i=0; i<buttons.Length; i++)
		      			{
		      				if(jsonRefComponet != null && jsonRefComponet.ContainsKey(buttons[i]))
		      				{
								var	refUid	= jsonRefComponet[buttons[i]].ToString();

								// Every case follows one pattern: resolve, store in the matching
								// field and set the pad as parent. SetParent runs without a null
								// check, so a failed lookup throws before node is assigned and the
								// whole pad comes back as null.
								switch(buttons[i])
								{
									case "gui/up":
									{
										if(refUid.ToLower() != "none")
										{
											doc.Up	        = parse_global_component(refUid);
											doc.Up.SetParent(doc);
										}
										else
										{
											doc.Up	        = null;
										}
									}
									break; // case gui/up
									
									case "gui/down":
									{
										if(refUid.ToLower() != "none")
										{
											doc.Down	        = parse_global_component(refUid);
											doc.Down.SetParent(doc);
										}
										else
										{
											doc.Down	        = null;
										}
									}
									break; // case gui/down
									
									case "gui/left":
									{
										if(refUid.ToLower() != "none")
										{
											doc.Left	        = parse_global_component(refUid);
											doc.Left.SetParent(doc);
										}
										else
										{
											doc.Left	        = null;
										}
									}
									break; // case gui/left

									case "gui/right":
									{
										if(refUid.ToLower() != "none")
										{
											doc.Right	        = parse_global_component(refUid);
											doc.Right.SetParent(doc);
										}
										else
										{
											doc.Right	        = null;
										}
									}
									break; // case gui/right

									case "gui/ok":
									{
										if(refUid.ToLower() != "none")
										{
											doc.Ok	        = parse_global_component(refUid);
											doc.Ok.SetParent(doc);
										}
										else
										{
											doc.Ok	        = null;
										}
									}
									break; // case gui/ok

									case "gui/f1":
									{
										if(refUid.ToLower() != "none")
										{
											doc.F1	        = parse_global_component(refUid);
											doc.F1.SetParent(doc);
										}
										else
										{
											doc.F1	        = null;
										}
									}
									break; // case gui/f1
									
									case "gui/f2":
									{
										if(refUid.ToLower() != "none")
										{
											doc.F2	        = parse_global_component(refUid);
											doc.F2.SetParent(doc);
										}
										else
										{
											doc.F2	        = null;
										}
									}
									break; // case gui/f2
									
									case "gui/f3":
									{
										if(refUid.ToLower() != "none")
										{
											doc.F3	        = parse_global_component(refUid);
											doc.F3.SetParent(doc);
										}
										else
										{
											doc.F3	        = null;
										}
									}
									break; // case gui/f3
									
									case "gui/f4":
									{
										if(refUid.ToLower() != "none")
										{
											doc.F4	        = parse_global_component(refUid);
											doc.F4.SetParent(doc);
										}
										else
										{
											doc.F4	        = null;
										}
									}
									break; // case gui/f4
									
									case "gui/preset1":
									{
										if(refUid.ToLower() != "none")
										{
											doc.Preset1	        = parse_global_component(refUid);
											doc.Preset1.SetParent(doc);
										}
										else
										{
											doc.Preset1	        = null;
										}
									}
									break; // case gui/preset1

									case "gui/preset2":
									{
										if(refUid.ToLower() != "none")
										{
											doc.Preset2	        = parse_global_component(refUid);
											doc.Preset2.SetParent(doc);
										}
										else
										{
											doc.Preset2	        = null;
										}
									}
									break; // case gui/preset2

									case "gui/preset3":
									{
										if(refUid.ToLower() != "none")
										{
											doc.Preset3	        = parse_global_component(refUid);
											doc.Preset3.SetParent(doc);
										}
										else
										{
											doc.Preset3	        = null;
										}
									}
									break; // case gui/preset3

									case "gui/preset4":
									{
										if(refUid.ToLower() != "none")
										{
											doc.Preset4	        = parse_global_component(refUid);
											doc.Preset4.SetParent(doc);
										}
										else
										{
											doc.Preset4	        = null;
										}
									}
									break; // case gui/preset4

									case "gui/preset5":
									{
										if(refUid.ToLower() != "none")
										{
											doc.Preset5	        = parse_global_component(refUid);
											doc.Preset5.SetParent(doc);
										}
										else
										{
											doc.Preset5	        = null;
										}
									}
									break; // case gui/preset5

									case "gui/preset6":
									{
										if(refUid.ToLower() != "none")
										{
											doc.Preset6	        = parse_global_component(refUid);
											doc.Preset6.SetParent(doc);
										}
										else
										{
											doc.Preset6	        = null;
										}
									}
									break; // case gui/preset6
									
								}
		      				}
		      			}
		      			
		      			node = doc; 						
					}
					break; // case navigationpad

					/*
					 * Remote control 
					 */
					case "remotecontrol":
					{
		      			RemoteControl doc = new RemoteControl(m_scene);
		      			
		      			doc.Init();   
		      			
		      			if(jsonRefComponet.ContainsKey("gui/rc_components"))
		      			{
		      				// The device list may arrive as a JSON array or as a string holding
		      				// JSON, which is parsed here. Each entry's UId is resolved, and a
		      				// result that is not a MultimediaDevice is added as null.
		      				List<object>  	jsonComponents	= jsonRefComponet["gui/rc_components"] as List<object>;
		      				if(jsonComponents == null)
		      				{
		      					string jsonString	= jsonRefComponet["gui/rc_components"].ToString();
		      					if(!string.IsNullOrEmpty(jsonString))
		      					{
		      						jsonComponents	= JSON.Parse(jsonString) as List<object>;
		      					}
		      				}
							if(jsonComponents != null)
							{
								for(int y=0; y<jsonComponents.Count; y++)
								{	
									Dictionary<string, object>	jsonComponent   = jsonComponents[y] as Dictionary<string, object>;
									string						refUid			= jsonComponent["UId"].ToString();
									MultimediaDevice devices	                = parse_global_component(refUid) as MultimediaDevice;
                        			
                        			doc.multimediaDevice.Add(devices);
								}						
							}	      							
		      			}		      			
		      			
		      			node = doc; 						
					}
					break; // case remotecontrol

					/*
					 * List view
					 */
					case "listview":
					{
		      			ListView doc = new ListView(m_scene);
		      			
		      			doc.Init();   
		      			
		      			// Filter value
		      			if(jsonRefComponet.ContainsKey("gui/filtervalue"))
		      			{
		      				// Setting the filter runs the filtering over a still-empty list; it is
		      				// applied again whenever a linked component reports an Eve change.
		      				doc.filterValue	= jsonRefComponet["gui/filtervalue"].ToString();
		      			}
		      			
		      			// Linked components
		      			if(jsonRefComponet.ContainsKey("gui/linkedComponents"))
		      			{
		      				// Same array-or-string handling as remotecontrol. AddComponent also
		      				// subscribes the list view to each component's value changes.
		      				List<object>  	jsonComponents	= jsonRefComponet["gui/linkedComponents"] as List<object>;
		      				if(jsonComponents == null)
		      				{
		      					string jsonString	= jsonRefComponet["gui/linkedComponents"].ToString();
		      					if(!string.IsNullOrEmpty(jsonString))
		      					{
		      						jsonComponents	= JSON.Parse(jsonString) as List<object>;
		      					}
		      				}
							if(jsonComponents != null)
							{
								for(int y=0; y<jsonComponents.Count; y++)
								{	
									Dictionary<string, object>	jsonComponent   = jsonComponents[y] as Dictionary<string, object>;
									string						refUid			= jsonComponent["UId"].ToString();
									Base						linkedComponent	= parse_global_component(refUid);
									
									doc.AddComponent(linkedComponent);
								}						
							}	      							
		      			}	
		      			
		      			node = doc; 						
					}
					break; // case listview

					/*
					 * Climatizzation
					 */
					case "clima":
					{
		      			Clima doc = new Clima(m_scene);
		      			
		      			doc.Init(); 
		      			
		      			// Each sub-component key is optional, and "none" in any case skips it. The
		      			// 'as' casts leave a field null when the referenced component has a
		      			// different type.
		      			if(jsonRefComponet.ContainsKey("gui/temperature") && jsonRefComponet["gui/temperature"].ToString().ToLower() != "none")
		      			{
		      				doc.temperature			= parse_global_component(jsonRefComponet["gui/temperature"].ToString()) as Info;
		      			}
		      			
		      			if(jsonRefComponet.ContainsKey("gui/thermostat") && jsonRefComponet["gui/thermostat"].ToString().ToLower() != "none")
		      			{
		      				doc.setPoint		    = parse_global_component(jsonRefComponet["gui/thermostat"].ToString()) as Thermostat;
		      			}
		      			
		      			if(jsonRefComponet.ContainsKey("gui/mode") && jsonRefComponet["gui/mode"].ToString().ToLower() != "none")
		      			{
		      				doc.mode		    = parse_global_component(jsonRefComponet["gui/mode"].ToString()) as Combo;
		      			}
		      			
		      			if(jsonRefComponet.ContainsKey("gui/fanspeed") && jsonRefComponet["gui/fanspeed"].ToString().ToLower() != "none")
		      			{
		      				doc.fanSpeed		    = parse_global_component(jsonRefComponet["gui/fanspeed"].ToString()) as Combo;
		      			}

		      			if(jsonRefComponet.ContainsKey("gui/vvanepos") && jsonRefComponet["gui/vvanepos"].ToString().ToLower() != "none")
		      			{
		      				doc.verticalVanePosition		= parse_global_component(jsonRefComponet["gui/vvanepos"].ToString()) as Combo;
		      			}
		      			
		      			if(jsonRefComponet.ContainsKey("gui/hvanepos") && jsonRefComponet["gui/hvanepos"].ToString().ToLower() != "none")
		      			{
		      				doc.horizontalVanePosition		    = parse_global_component(jsonRefComponet["gui/hvanepos"].ToString()) as Combo;
		      			}
		      			
		      			if(jsonRefComponet.ContainsKey("gui/season") && jsonRefComponet["gui/season"].ToString().ToLower() != "none")
		      			{
		      				doc.season		    = parse_global_component(jsonRefComponet["gui/season"].ToString()) as Combo;
		      			}		      			

		      			if(jsonRefComponet.ContainsKey("gui/timedthermostat") && jsonRefComponet["gui/timedthermostat"].ToString().ToLower() != "none")
		      			{
		      				doc.timedThermostat	    = parse_global_component(jsonRefComponet["gui/timedthermostat"].ToString()) as TimedThermostat;
		      			}	
		      			
		      			if(jsonRefComponet.ContainsKey("gui/workingstatus") && jsonRefComponet["gui/workingstatus"].ToString().ToLower() != "none")
		      			{
		      				doc.workingStatus	    = parse_global_component(jsonRefComponet["gui/workingstatus"].ToString()) as Switch;
		      			}	

		      			if(jsonRefComponet.ContainsKey("gui/workingspeed") && jsonRefComponet["gui/workingspeed"].ToString().ToLower() != "none")
		      			{
		      				doc.workingSpeed	    = parse_global_component(jsonRefComponet["gui/workingspeed"].ToString()) as Info;
		      			}		      			
		      			
		      			if(jsonRefComponet.ContainsKey("gui/onoff") && jsonRefComponet["gui/onoff"].ToString().ToLower() != "none")
		      			{
		      				doc.onOffSwitch	  	    = parse_global_component(jsonRefComponet["gui/onoff"].ToString()) as Switch;
		      			}

		      			if(jsonRefComponet.ContainsKey("gui/on") && jsonRefComponet["gui/on"].ToString().ToLower() != "none")
		      			{
		      				doc.powerOnScenario		    = parse_global_component(jsonRefComponet["gui/on"].ToString()) as Scenario;
		      			}		      			
		      			
		      			if(jsonRefComponet.ContainsKey("gui/off") && jsonRefComponet["gui/off"].ToString().ToLower() != "none")
		      			{
		      				doc.powerOffScenario	    = parse_global_component(jsonRefComponet["gui/off"].ToString()) as Scenario;
		      			}		      			

		      			node = doc; 						
					}
					break; // case clima

					case "multimediadevice":
					{
		      			MultimediaDevice doc = new MultimediaDevice(m_scene);
		      			
		      			doc.Init();   
		      			
		      			// A missing or unreadable gui/hideicon lands in the catch and gives false;
		      			// only "true" in any case gives true.
		      			try
				      	{
							string hi = jsonRefComponet["gui/hideicon"].ToString();
							if ( hi.ToLower() == bool.TrueString.ToLower() )  
							{
								doc.hideIcon = true;
							}
							else
							{
								doc.hideIcon = false;
							}
				      	}
				      	catch(System.Exception)
				      	{
				      		doc.hideIcon = false;
				      	}	
			
		      			// Title
		      			doc.title			= jsonRefComponet["gui/title"].ToString();
		      			
		      			string hn = jsonRefComponet["gui/main"].ToString();
		      			if(hn.ToLower() != "none")
		      			{
		      				doc.navigator		= parse_global_component(hn) as NavigationPad;
		      				if(doc.navigator != null)
		      				{
				      			doc.navigator.SetParent(doc);
				      		}
		      			}
		      			else
		      			{
		      				doc.navigator	= null;
		      			}
		      			
		      			if(jsonRefComponet["gui/key"].ToString().ToLower() != "none")
		      			{
		      				doc.keyPad			= parse_global_component(jsonRefComponet["gui/key"].ToString()) as KeyPad;
		      				if(doc.keyPad != null)
		      				{
				      			doc.keyPad.SetParent(doc);
				      		}
		      			}
		      			else
		      			{
		      				doc.keyPad	= null;
		      			}

		      			string strMore = jsonRefComponet["gui/more"].ToString();
		      			if(strMore.ToLower() != "none")
		      			{
		      				doc.more			= parse_global_component(strMore);
		      				if(doc.more != null)
		      				{
				      			doc.more.SetParent(doc);
				      		}
		      			}
		      			else
		      			{
		      				doc.more	= null;
		      			}
		      			  					
		      			node = doc; 						
					}
					break; // case multimediadevice

					case "keypad":
					{
		      			KeyPad doc = new KeyPad(m_scene);
		      			
		      			doc.Init();
		      			
		      			// The twelve keys are read in this order: K1 to K9, then KA, K0, KB. So
		      			// Keys[9] is KA and Keys[10] is K0.
		      			string[]	keys	= {"gui/K1","gui/K2","gui/K3","gui/K4","gui/K5","gui/K6","gui/K7","gui/K8","gui/K9","gui/KA","gui/K0","gui/KB"};
		      			foreach(string key in keys)
		      			{
		      				// Each key adds exactly one entry, so Keys ends with twelve items.
		      				// Only Scenario, Pulse or Switch targets are kept; "none", missing
		      				// keys, other types and failures store null. A rejected target is
		      				// still given this pad as its parent first.
		      				try
					      	{
								string	refUid	= jsonRefComponet[key].ToString();
				      			if(refUid.ToLower() != "none")
				      			{
				      				Base currentKeys	    = parse_global_component(refUid);
					      			currentKeys.SetParent(doc);
					      			
					      			// Removed for Smart Scene compatibility
					      			if(!(currentKeys is Scenario || currentKeys is Pulse || currentKeys is Switch))
					      			{
					      				doc.Keys.Add(null);
					      			}
					      			else
					      			{
						      			doc.Keys.Add(currentKeys);
						      		}
					      		}
					      		else
					      		{
					      			doc.Keys.Add(null);
					      		}
					      	}
					      	catch(System.Exception)
					      	{
					      		doc.Keys.Add(null);
					      	}
					    }	
		      			
		      			node = doc; 						
					}
					break; // case keypad
										
					case "bargraph":
					{
		      			BarGraph doc = new BarGraph(m_scene);
		      			
		      			doc.Init(); 	

						// gui/components must exist. Its first entry's value names an Info
						// registered as doc.data; that Info's value changes drive the bar value.
						List<object>  	jsonComponents	    	    = jsonRefComponet["gui/components"] as List<object>;
						if(jsonComponents != null && jsonComponents.Count >= 1)
						{	
							Dictionary<string, object>	jsonComponet   = jsonComponents[0] as Dictionary<string, object>;							  
		      			
			      			doc.data.Init();		
			      			doc.data.reference		= jsonComponet["value"].ToString();
							scene_update_component_reference(doc.data.reference,doc.data);
				      		// Converts the Info text to a number: "  21.5 C" is trimmed to "21.5
				      		// C", cut at the first space to "21.5", and parsed with the current
				      		// culture. Text that does not parse sets 0. The change origin is
				      		// passed on.
				      		doc.data.onValueChangeCallback += delegate(Base sender, EChanger eChanger)
				      		{
				      			Info	data	= sender as Info;
				      			
				      			string strValue	= data.value;
				      			strValue 		= strValue.Trim(new char[]{' '});
				      			
				      			int spaceIndex	= strValue.IndexOf(' ');
				      			if(spaceIndex > -1)
				      			{
				      				strValue = strValue.Substring(0, spaceIndex);
				      			}
				      			
				      			float tmp = 0;
				      			if(float.TryParse(strValue, out tmp))
				      			{
					      			doc.SetValue(tmp,eChanger);
					      		}
					      		else
					      		{
					      			doc.SetValue(0,eChanger);
					      		}
				      		};
						}
		      			
					    // Optional bar settings. The range limits use InvariantCulture; the counts
					    // and modes use int.Parse.
					    if(jsonRefComponet.ContainsKey("gui/range-min"))
					    {
						    doc.min                         = float.Parse(jsonRefComponet["gui/range-min"].ToString(),CultureInfo.InvariantCulture);
        				}
				            
					    if(jsonRefComponet.ContainsKey("gui/range-max"))
					    {
						    doc.max                         = float.Parse(jsonRefComponet["gui/range-max"].ToString(),CultureInfo.InvariantCulture);
        				}
        				
					    if(jsonRefComponet.ContainsKey("gui/number-bars"))
					    {
						    doc.bars                         = int.Parse(jsonRefComponet["gui/number-bars"].ToString());
        				}

					    if(jsonRefComponet.ContainsKey("gui/mode"))
					    {
						    doc.mode                         = int.Parse(jsonRefComponet["gui/mode"].ToString());
        				}
        				
					    if(jsonRefComponet.ContainsKey("gui/direction"))
					    {
						    doc.direction                         = int.Parse(jsonRefComponet["gui/direction"].ToString());
        				}
		      			
		      			node = doc; 						
					}
					break; // case bargraph
					
					                
					case "chart":
					{
		      			Chart doc = new Chart(m_scene);
		      			
		      			doc.Init(); 			      						      			

					    // An empty or "none" selector stores null; otherwise the component is
					    // resolved and cast, which gives null for a wrong type.
					    if(jsonRefComponet.ContainsKey("gui/dateSelector"))
					    {
						    string tempUid	        = jsonRefComponet["gui/dateSelector"].ToString();
						    if(string.IsNullOrEmpty(tempUid) || tempUid.ToLower() == "none")
						    {
						        doc.dateSelector	= null;
						    }
						    else
						    {
						        doc.dateSelector	= parse_global_component(tempUid) as DatePicker;
						    }
        				}

					    if(jsonRefComponet.ContainsKey("gui/view"))
					    {
						    string tempUid	        = jsonRefComponet["gui/view"].ToString();
						    if(string.IsNullOrEmpty(tempUid) || tempUid.ToLower() == "none")
						    {
						        doc.viewSelector	= null;
						    }
						    else
						    {
						        doc.viewSelector	= parse_global_component(tempUid) as Combo;
						    }
        				}
        				
					    // A refresh pulse and a refresh time in whole units are read only when
					    // gui/remoterefreshpulse is present.
					    if(jsonRefComponet.ContainsKey("gui/remoterefreshpulse"))
					    {
						    if(jsonRefComponet.ContainsKey("gui/remoterefreshpulse"))
						    {
						        doc.enableDataReceive	= parse_global_component(jsonRefComponet["gui/remoterefreshpulse"].ToString()) as Pulse;
						    }
						    if(jsonRefComponet.ContainsKey("gui/remoterefreshtime"))
						    {
						        doc.refreshTime	= int.Parse(jsonRefComponet["gui/remoterefreshtime"].ToString());
						    }
        				}
        				
		      			node = doc; 						
					}
					break; // case chart
					
					                
					case "browser":
					{
		      			Browser doc = new Browser(m_scene);
		      			doc.Init(); 			      						      			
        				
		      			// url/browser-url is required.
		      			doc.url	                    = jsonRefComponet["url/browser-url"].ToString();
		      			node = doc; 						
					}
					break; // case browser
					
					                
					case "textentry":
					{
		      			// infoValue is set before Init; TextEntry.Init only resets Base fields, so
		      			// the assignment survives.
		      			TextEntry doc = new TextEntry(m_scene);
		      			if(jsonRefComponet != null && jsonRefComponet.ContainsKey("gui/info"))
					    {					    
					        doc.infoValue = parse_global_component(jsonRefComponet["gui/info"].ToString()) as Info;		      			
					    }
					    
		      			doc.Init(); 			      						      			
					    node = doc; 						
					}
					break; // case textentry
					
					
					case "dynamic":
						Dynamic dynamicDoc = new Dynamic(m_scene);	
						dynamicDoc.Init ();
						node = dynamicDoc;
					break;
                    
					case "seat":
					{
		      			Seat doc = new Seat(m_scene);
					    
					    // Entries are read by position: entry 0 gives the seat name Info from its
					    // "name" key, entry 1 gives the seat id Info from "uid", and entry 2 gives
					    // the Dynamic from "dynamic". A missing key throws outside the inner try
					    // blocks and ends the seat as null. index counts null entries too.
					    if(jsonRefComponet != null && jsonRefComponet.ContainsKey("gui/components"))
					    {
						    List<object> jarItems = jsonRefComponet["gui/components"] as List<object>;
						    if(jarItems != null)
						    {
    						    int index           = 0;
    						    string uid          = string.Empty;
    						    
                                foreach (Dictionary<string,object> component in jarItems)
                                {
                                    if(component != null)
                                    {
                                        if (index == 0)
                                        {
                                            uid = component["name"] as string;
                                            if(!string.IsNullOrEmpty(uid))
                                            {
                                                try
                                                {
                                                    doc.seatName           = parse_global_component(uid) as Info;
                                                }
                                                catch(Exception e)
                                                {
                                                    Console.WriteLine(e.Message);
                                                }
                                            }
                                        }
                                        if (index == 1)
                                        {
                                            uid = component["uid"] as string;
                                            if(!string.IsNullOrEmpty(uid))
                                            {
                                                try
                                                {
                                                    doc.seatID           = parse_global_component(uid) as Info;
                                                }
                                                catch(Exception e)
                                                {
                                                    Console.WriteLine(e.Message);
                                                }
                                            }
                                        }
                                        if (index == 2)
                                        {
                                            uid = component["dynamic"] as string;
                                            if(!string.IsNullOrEmpty(uid))
                                            {
                                                try
                                                {
                                                    doc.dynamic           = parse_global_component(uid) as Dynamic;
                                                }
                                                catch(Exception e)
                                                {
                                                    Console.WriteLine(e.Message);
                                                }
                                            }
                                        }
                                    }
                                    index++;
                                }
						    }
					    }

					    // Init runs after the links are set; Seat.Init does not clear them.
					    doc.Init();		      			
		      			node = doc; 						
					}
					break; // case seat
					
					/*
					 * set up image id in node.
					 */
					case "image":
					{
		      			Image doc = new Image(m_scene);
		      			
		      			doc.Init();
		      			
					    // gui/src holds the image id; the path is that id passed through
					    // parse_resource_id. A registered id is reused, so every Image with the
					    // same id shares one SourceImage and receives the loaded bytes.
					    if(jsonRefComponet.ContainsKey("gui/src"))
					    {
						    string refImage = (jsonRefComponet["gui/src"] as string);
						    if(!string.IsNullOrEmpty(refImage))
						    {
							    doc.image.id		    = refImage;
							    doc.image.path	        = parse_resource_id(doc.image.id);
							    if(!string.IsNullOrEmpty(doc.image.id))
							    {
								    if(!m_scene.images.ContainsKey(doc.image.id))
								    {
									    scene_add_reference_image(doc, doc.image.id, doc.image);
								    }
								    else
								    {
									    doc.image	= m_scene.images[doc.image.id];
								    }
							    }
						    }
					    }
					    
		      			node = doc; 						
					}
					break; // case image
					
					case "time":
					{
		      			Time doc = new Time(m_scene);
		      			
		      			doc.Init();
		      			
		      			node = doc; 						
					}
					break; // case time
					
					// Reached only when a week timer is built for an interface entry or global
					// reference; the component pass in Parse builds week timers itself.
					case "weektimer":
					{
		      			WeekTimer doc   = new WeekTimer(m_scene);
		      			
		      			doc.Init();
		      			
		      			if(jsonRefComponet.ContainsKey("gui/default"))
		      			{
						    doc.isDefault	= bool.Parse(jsonRefComponet["gui/default"].ToString());
		      			}
		      			
		      			node = doc; 
					}
					break; // case weektimer
					
					case "weektimercalendar":
					{
		      			WeekTimerCalendar doc   = new WeekTimerCalendar(m_scene);
		      			
		      			doc.Init();		      			
		      			
		      			node = doc; 
					}
					break; // case weektimercalendar
					
					case "w-thermostat":
					{
		      			WidgetThermostat doc   = new WidgetThermostat(m_scene);
		      			
		      			doc.Init();

                        // Takes the first artefact with gui/temperature as the reference of the
                        // inner Info. This code does not register that Info by reference.
                        List<object> jsonArtefacts	= jsonRefComponet ["gui/components"] as List<object>;
                        if (jsonArtefacts != null)
                        {
                            for (int i = 0; i < jsonArtefacts.Count; i++)
                            {
                                Dictionary<string,object> component = jsonArtefacts[i] as Dictionary<string, object>;

                                if (component.ContainsKey("gui/temperature"))
                                {
                                    doc.temperature.reference = component["gui/temperature"].ToString();
                                    break;
                                }
                            }
                        }
		      			
		      			node = doc; 
					}
					break; // case w-thermostat
					
					case "widget":
					{
					    switch(jsonRefComponet["widget/type"].ToString())
					    {
					        case "dimmer":
					        {
					            WidgetDimmer doc   = new WidgetDimmer(m_scene);

					      			doc.Init();

                                // The power switch and intensity slider take references, names and
                                // icons from the raw JSON of the components they name. When the
                                // intensity entry is the first artefact (i == 0), only its first
                                // icon is copied.
                                List<object> jsonArtefacts	= jsonRefComponet ["widget/components"] as List<object>;
					      			if(jsonArtefacts != null)
					      			{
					      				for(int i=0; i<jsonArtefacts.Count; i++)
					      				{
					      					Dictionary<string, object>	jsonComponent   = jsonArtefacts[i] as Dictionary<string, object>;
					      					if(jsonComponent.ContainsKey("switch"))
					      					{
					      						doc.power.reference						    = jsonComponent["switch"].ToString();
					      						if(m_jsonComponents.ContainsKey(doc.power.reference))
					      						{
					      							Dictionary<string, object> jsonCurrentComponet	= m_jsonComponents[doc.power.reference];
					      							
        					      					doc.power.name							        = jsonCurrentComponet["name"] as string;
						      				    	List<object>  					                jsonIcons	    	    = jsonCurrentComponet ["icons"] as List<object>;
						      				    	for(int y=0; y<jsonIcons.Count; y++)
						      				    	{						       			       
						      					    	doc.power.icons.Add(parse_icon(jsonIcons[y] as Dictionary<string, object>,doc.power));
						      				    	}	
					      						}
					      					}
					      					else if(jsonComponent.ContainsKey("intensity"))
					      					{
					      						doc.intensity.reference						            = jsonComponent["intensity"].ToString();
					      						if(m_jsonComponents.ContainsKey(doc.intensity.reference))
					      						{
					      							Dictionary<string, object> jsonCurrentComponet	= m_jsonComponents[doc.intensity.reference];
					      							
        					      					doc.intensity.name							            = jsonCurrentComponet["name"] as string;
						      				    	List<object>  	jsonIcons	    	    = jsonCurrentComponet ["icons"] as List<object>;
						      				    	for(int y=0; y<jsonIcons.Count; y++)
						      				    	{						       			       
						      					    	doc.intensity.icons.Add(parse_icon(jsonIcons[y] as Dictionary<string, object>,doc.intensity));
						      					    	if( i == 0)
						      					    	{
						      					        	break;
						      					    	}
						      				    	}
					      						}
					      					}
					      				}
					      			}		      			

		      			            node = doc; 					       
					        }
					        break; // case dimmer
					    
					        // Any widget/type other than dimmer becomes an Unknown node.
					        default:
					        
                                Unknown unknwonComponent = new Unknown(m_scene);
                                unknwonComponent.Init();
                                node = unknwonComponent;
					        break; // default
					        
					    }
					}
					break; // case widget

					default:
					{
						Unknown doc = new Unknown(m_scene);
		      			
		      			doc.Init();
		      			
		      			node = doc;
					}
					break; // default
		      	}  // switch
	    	}
	    	catch(Exception e)
	    	{
	    		Console.WriteLine(e);
	    	}
			
			// Runs outside the try and applies to any node type.
			if(jsonRefComponet != null && jsonRefComponet.ContainsKey("usertitle"))
			{
				node.usertitle = jsonRefComponet["usertitle"].ToString();
			}
	    	
	     	return node;
	    }
	    
	    /**
	     * Parse the app.ui.js container part of the json file
	     */
	    private Base parse_user_list_component(Dictionary<string, object> jsonUIComponent)
	    {
	    	// Builds a classic-style interface node from an entry's referenceUId. Type, cache
	    	// flag, tags and icons come from the referenced component JSON. An unknown reference
	    	// gives an Unknown node that uses the entry's own icon. Tags are lowercased and split
	    	// on '|': "Light|Floor1" gives ["light","floor1"]. If node creation fails, the method
	    	// returns null; if icon parsing fails, it returns the node without registering it.
	    	Base node	= null;
	    	
	    	try
	    	{
	    		
	      		Dictionary<string, object>	jsonIcon     	            = jsonUIComponent["icon"] as Dictionary<string, object>;
	      		
	      		string							refComponentReferece	= jsonUIComponent ["referenceUId"].ToString();
	    		
	    		Dictionary<string, object>	    jsonCurrentComponet	    = null;
	    		List<object>                   	jsonCurrentIcons        = null;
			    
			    string                          componentType           = string.Empty;
			    string[]                        tags                    = null;
			    bool                            withoutCache            = false;
			    
	    		if(m_jsonComponents.ContainsKey(refComponentReferece))
	    		{
					jsonCurrentComponet	    = m_jsonComponents[refComponentReferece];
					componentType           = jsonCurrentComponet["type"].ToString();
					
					if(jsonCurrentComponet.ContainsKey("cache"))
					{
					    // The cache value is stored in withoutCache exactly as parsed.
					    withoutCache        = bool.Parse(jsonCurrentComponet["cache"].ToString());
					}
					
    				if(jsonCurrentComponet.ContainsKey("tags"))
    				{
    					string rawTags      = jsonCurrentComponet["tags"] as string;
    					if(!string.IsNullOrEmpty(rawTags))
    					{
							tags = rawTags.ToLower().Split('|');
    					}
    				}
	    			jsonCurrentIcons	    = jsonCurrentComponet ["icons"] as List<object>;
	    		}
				node				        = parse_component(componentType, jsonCurrentComponet);
				node.reference		        = refComponentReferece;
				node.tags					= tags;
				node.withoutCache			= withoutCache;
				
				try
				{
                    if(jsonCurrentIcons != null)
                    {
					    for(int i=0; i<jsonCurrentIcons.Count; i++)
					    {	
						    node.icons.Add(parse_icon(jsonCurrentIcons[i] as Dictionary<string, object>,node));	                        
					    }
                    }
                    else
                    {
						node.icons.Add(parse_icon(jsonIcon,node));
                    }
                }
                catch(Exception e)
                {
                    // Wraps icon errors with the reference. The outer catch logs the error and
                    // returns the node without registering it.
                    throw new syvelinException(EError.Failed, "Icon parse error for item " + refComponentReferece + "\n" + e.ToString());
                }
				
                scene_update_component_reference(node.reference,node);
	    	}
	    	catch(Exception e)
	    	{
	    		Console.WriteLine(e);
	    	}
	     	return node;
	    }
	    
	    /**
	     * Parse the app.ui.js container part of the json file
	     */
	    private Base parse_user_map_component(Dictionary<string, object> jsonUIComponent)
	    {
	    	// Builds a map-style node from a tab entry. icons, position, scaleFactor,
	    	// scaleFactorWidth and scaleFactorHeight are required. Type, tags and cache come from
	    	// the referenced component JSON. If any required key is missing, the error is logged
	    	// and the node is returned unregistered, or null if it was never created.
	    	Base node	= null;
	    	
	    	try
	    	{
	    		
	      		List<object>  					jsonIcons     	        = jsonUIComponent["icons"] as List<object>;
	      		Dictionary<string, object>	    jsonPosition        	= jsonUIComponent["position"] as Dictionary<string, object>;

	      		string							refComponentReferece	= jsonUIComponent ["reference"].ToString();
	    		
	    		Dictionary<string, object>	    jsonCurrentComponet	    = null;
			    
			    string                          componentType           = string.Empty;
			    string[]                        tags                    = null;
			    bool                            withoutCache            = false;
			    
	    		if(m_jsonComponents.ContainsKey(refComponentReferece))
	    		{
					jsonCurrentComponet	    = m_jsonComponents[refComponentReferece];
					componentType           = jsonCurrentComponet["type"].ToString();
					
					if(jsonCurrentComponet.ContainsKey("cache"))
					{
					    withoutCache        = bool.Parse(jsonCurrentComponet["cache"].ToString());
					}
					
    				if(jsonCurrentComponet.ContainsKey("tags"))
    				{
    					string rawTags      = jsonCurrentComponet["tags"] as string;
    					if(!string.IsNullOrEmpty(rawTags))
    					{
							tags = rawTags.ToLower().Split('|');
    					}
    				}
	    		}
				node				        = parse_component(componentType, jsonCurrentComponet);
				node.reference		        = refComponentReferece;
				node.tags					= tags;
				node.withoutCache			= withoutCache;
				
				for(int i=0; i<jsonIcons.Count; i++)
				{	
					node.icons.Add(parse_icon(jsonIcons[i] as Dictionary<string, object>,node));	                        
				}		      				
								
				node.name						        = jsonUIComponent ["name"] as string;
				
				node.position.x					        = int.Parse(jsonPosition ["x"].ToString());
				node.position.y					        = int.Parse(jsonPosition ["y"].ToString());
				
				// The three scale values use InvariantCulture, so "1.5" parses with a dot on any
				// device locale.
				node.scaleFactor		                = float.Parse(jsonUIComponent["scaleFactor"].ToString(),CultureInfo.InvariantCulture);
                node.scaleSize.w                        = float.Parse(jsonUIComponent["scaleFactorWidth"].ToString(),CultureInfo.InvariantCulture);
                node.scaleSize.h                        = float.Parse(jsonUIComponent["scaleFactorHeight"].ToString(),CultureInfo.InvariantCulture);
				
				if(jsonUIComponent.ContainsKey("viewmode"))
				{
					switch(int.Parse(jsonUIComponent["viewmode"].ToString()))
					{
						case -1:
						node.viewMode		            = EComponentGuiViewMode.Widget;
						break;
						
						case 0:
						node.viewMode		            = EComponentGuiViewMode.Classic;
						break;

						case 1:
						node.viewMode					= EComponentGuiViewMode.Modal;
						break;

						case 2:
						node.viewMode					= EComponentGuiViewMode.TextOnly;
						break;

						case 3:
						node.viewMode					= EComponentGuiViewMode.Hidden;
						break;
						
						case 4:
						node.viewMode					= EComponentGuiViewMode.KeepOpened;
						break;
						
						case 5:
						node.viewMode					= EComponentGuiViewMode.ClassicWithText;
						break;
						
						default:
						node.viewMode					= EComponentGuiViewMode.Unknown;
						break;
					}
				}
				else
				{
					node.viewMode					=	EComponentGuiViewMode.Unknown;                                                                                         
				}

				// The four hide/disable keys are read only when disableIconComponent is present.
				// Names that are empty, "never" or "always" (any case) are not queued, because
				// they name no component to watch.
				if(jsonUIComponent.ContainsKey("disableIconComponent"))
				{
				    List<string>                        listOfCompositeComponents   = new List<string>();
				    
				    node.disableIcon				    = jsonUIComponent["disableIconComponent"] as string;			 
				    node.disableIconValue			    = jsonUIComponent["disableIconComponentValue"] as string;	
				    
				    node.hideIcon				        = jsonUIComponent["hideIconComponent"] as string;			 
				    node.hideIconValue			        = jsonUIComponent["hideIconComponentValue"] as string;			
				    
				    if(!string.IsNullOrEmpty(node.disableIcon) && node.disableIcon.ToLower() != "never" && node.disableIcon.ToLower() != "always")
				    {
				        listOfCompositeComponents.Add(node.disableIcon);
				    } 
				    if(!string.IsNullOrEmpty(node.hideIcon) && node.hideIcon.ToLower() != "never" && node.hideIcon.ToLower() != "always")
				    {
				        listOfCompositeComponents.Add(node.hideIcon);
				    } 
				    if(listOfCompositeComponents.Count >0)
				    {
				        m_gui_linked_components.Add(node,listOfCompositeComponents);
				    }
				    
				}			
				
				if(jsonUIComponent.ContainsKey("uiReadOnly"))
				{
					node.readOnly					= bool.Parse(jsonUIComponent["uiReadOnly"].ToString());
				}
				if(jsonUIComponent.ContainsKey("uiDisableCircle"))
				{
					node.disableCircle				= bool.Parse(jsonUIComponent["uiDisableCircle"].ToString());
				}
				
				// Evaluates the rules once with the node as sender, which applies "always" and
				// "never" at once.
				node.ComputeGuiBehaviour();
				
				scene_update_component_reference(node.reference,node);
	    	}
	    	catch(Exception e)
	    	{
	    		Console.WriteLine(e);
	    	}
	     	return node;
	    }
	    
	    /**
	     * Parse the components container part of the json file
	     */
	    private Base parse_scene_component(string reference, string type, Dictionary<string, object> jsonSceneComponent)
	    {
	    	// Wraps parse_component for entries of the Components list: it sets reference and name
	    	// from the JSON, forces the Row style and adds optional icons. Tags are not assigned
	    	// here, so these nodes are never added to the scene's tag index.
	    	Base node	= null;
	    	
	    	try
	    	{
				node						            = parse_component(type, jsonSceneComponent);
				node.reference				            = jsonSceneComponent ["UId"].ToString();
				node.name					            = jsonSceneComponent ["name"].ToString();
				node.eGfxStyle			                = EGfxStyle.Row;
				if(jsonSceneComponent.ContainsKey("icons"))
				{
					List<object>  	jsonIcons	    	    = jsonSceneComponent ["icons"] as List<object>;
					for(int i=0; i<jsonIcons.Count; i++)
					{	
						node.icons.Add(parse_icon(jsonIcons[i] as Dictionary<string, object>,node));	                        
					}
				}
				
	    	}
	    	catch(Exception e)
	    	{
	    		Console.WriteLine(e);
	    	}
	     	return node;
	    }
	    

	    /**
	     * Parse global components wihtout duplicates
	     */
	    private Base parse_global_component_wihtout_duplicates(string reference)
	    {
	    	// Returns the node already cached for the reference when there is one; otherwise it
	    	// builds, registers and caches a new node. For a reference with no JSON, reading icons
	    	// throws after the node exists, so an uncached and unregistered Unknown node comes
	    	// back.
	    	Base node	= null;
	    	
	    	try
	    	{
	    		Dictionary<string, object>	    jsonCurrentComponet	    = null;
			    string                          componentType           = string.Empty;
			    string[]                        tags                    = null;
			    bool                            withoutCache            = false;
			    
	    		if(m_jsonComponents.ContainsKey(reference))
	    		{
					jsonCurrentComponet	    = m_jsonComponents[reference];
					componentType           = jsonCurrentComponet["type"].ToString();
					
					if(jsonCurrentComponet.ContainsKey("cache"))
					{
					    withoutCache        = bool.Parse(jsonCurrentComponet["cache"].ToString());
					}
					
    				if(jsonCurrentComponet.ContainsKey("tags"))
    				{
    					string rawTags      = jsonCurrentComponet["tags"] as string;
    					if(!string.IsNullOrEmpty(rawTags))
    					{
							tags = rawTags.ToLower().Split('|');
    					}
    				}
	    		}
	    		
	    		if(m_linkedComponents.ContainsKey(reference))
	    		{
	    			node	= m_linkedComponents[reference][0];
	    		}
	    		else
	    		{
					node				        = parse_component(componentType, jsonCurrentComponet);
					node.reference		        = reference;
					node.tags					= tags;
					node.withoutCache			= withoutCache;
					
	      			List<object>  	jsonIcons	    	    = jsonCurrentComponet["icons"] as List<object>;
					for(int i=0; i<jsonIcons.Count; i++)
					{	
						node.icons.Add(parse_icon(jsonIcons[i] as Dictionary<string, object>,node));	                        
					}
					
					node.name							    = jsonCurrentComponet ["name"] as string;

                    scene_update_component_reference(node.reference,node);
					
					List<Base> linkedParameters = new List<Base>();
					linkedParameters.Add(node);
					m_linkedComponents.Add(reference,linkedParameters);	
	    		}
				
	    	}
	    	catch(Exception e)
	    	{
	    		Console.WriteLine(e);
	    	}
	     	return node;
	    }
	    
	    /// <summary>
	    /// Builds a new node for the reference on every call, even when one exists, and appends
	    /// each to m_linkedComponents. So several nodes can share one reference and all receive
	    /// frames for it. An unknown reference gives an Unknown node with no icons that is still
	    /// registered.
	    /// </summary>
	    private Base parse_global_component(string reference)
	    {
	    	Base node	= null;
	    	
	    	try
	    	{
	    		Dictionary<string, object>	    jsonCurrentComponet	    = null;
			    string                          componentType           = string.Empty;
			    string[]                        tags                    = null;
			    bool                            withoutCache            = false;
			    
	    		if(m_jsonComponents.ContainsKey(reference))
	    		{
					jsonCurrentComponet	    = m_jsonComponents[reference];
					componentType           = jsonCurrentComponet["type"].ToString();
					
					if(jsonCurrentComponet.ContainsKey("cache"))
					{
					    withoutCache        = bool.Parse(jsonCurrentComponet["cache"].ToString());
					}
					
    				if(jsonCurrentComponet.ContainsKey("tags"))
    				{
    					string rawTags      = jsonCurrentComponet["tags"] as string;
    					if(!string.IsNullOrEmpty(rawTags))
    					{
							tags = rawTags.ToLower().Split('|');
    					}
    				}
	    		}
	    		
				node				        = parse_component(componentType, jsonCurrentComponet);
				node.reference		        = reference;
				node.tags					= tags;
				node.withoutCache			= withoutCache;


			    if(jsonCurrentComponet != null)
			    {
					List<object> jsonOmega = jsonCurrentComponet ["icons"] as List<object>;
					for(int i=0; i<jsonOmega.Count; i++)
					{						
						node.icons.Add(parse_icon(jsonOmega[i] as Dictionary<string, object>,node));
					}
					
					node.name	= jsonCurrentComponet ["name"] as string;
				}

			    scene_update_component_reference(node.reference,node);
				
				List<Base> linkedParameters		= null;
                if(m_linkedComponents.ContainsKey(reference))
                {
					linkedParameters = m_linkedComponents[reference];
                }
                else
                {
					linkedParameters = new List<Base>();
					m_linkedComponents.Add(reference,linkedParameters);	
                }
                linkedParameters.Add(node);
                
	    	}
	    	catch(Exception e)
	    	{
	    		Console.WriteLine(e);
	    	}
	     	return node;
	    }
	    
		/**
	     * Parse the app.ui.js container part of the json file
	     */
	    private void parse_user_ui()
	    {
	    	// Builds the user's interface under the scene. Map style is a nest of main bars, each
	    	// holding tab maps with positioned components. Classic style is a flat list whose
	    	// entries point at parents through parentUid. Any exception stops the rest of the
	    	// interface and is only logged.
	    	try
	    	{

	    		List<object> jsonUI = m_jsonCurrentUser ["UI"] as List<object>;
                if(m_scene.isGuiMapStyle)
                {
    	    		for(int i=0; i<jsonUI.Count; i++)
    	    		{
    					Dictionary<string, object> jsonMainBar = jsonUI[i] as  Dictionary<string, object>;
    					// Every main bar needs a maps array and an icon; every map needs color,
    					// components and icon keys.
    					List<object> 	jsonMaps			   = jsonMainBar["maps"] as List<object>;
    					
    					MainBar mainBar = new MainBar(m_scene);
    					mainBar.icons.Add(parse_icon(jsonMainBar["icon"] as Dictionary<string, object>,mainBar));
    					mainBar.name	= jsonMainBar ["name"] as string;
    					if(jsonMainBar.ContainsKey("accesspassword"))
    					{
    						string strPassword	= jsonMainBar["accesspassword"].ToString();
    						if(!string.IsNullOrEmpty(strPassword))
    						{
        						// Non-empty passwords are stored as MD5 hex. An empty value stores
        						// empty text; a missing key leaves the default empty string.
        						mainBar.accessPassword	= CalculateMD5Hash(jsonMainBar["accesspassword"].ToString());
        					}
        					else
        					{
				    			mainBar.accessPassword	= string.Empty;
        					}
    					}
    					
    					// The bar is attached before its tabs are parsed, so the tabs are nested
    					// under it in order.
    					m_scene.AddChild(mainBar);

    					for(int y=0; y<jsonMaps.Count; y++)
    					{
    						Dictionary<string, object>		jsonMap     	= jsonMaps[y] as Dictionary<string, object>;
    						Dictionary<string, object>		jsonColor     	= jsonMap["color"] as  Dictionary<string, object>;
    						List<object> 					jsonComponents		= jsonMap["components"] as List<object>;
    						
							TabBar tabBar = new TabBar(m_scene);
							tabBar.icons.Add(parse_icon(jsonMap["icon"] as Dictionary<string, object>,tabBar));
							tabBar.name	= jsonMap ["name"] as string;
        					if(jsonMap.ContainsKey("accesspassword"))
        					{
        						string strPassword	= jsonMap["accesspassword"].ToString();
        						if(!string.IsNullOrEmpty(strPassword))
        						{
	        						tabBar.accessPassword	= CalculateMD5Hash(jsonMap["accesspassword"].ToString());
	        					}
	        					else
	        					{
					    			tabBar.accessPassword	= string.Empty;
	        					}
						    }
							
							// R, G and B must be integers from 0 to 255; alpha is fixed at 255.
							tabBar.color.r		= byte.Parse(jsonColor["R"].ToString());
							tabBar.color.g		= byte.Parse(jsonColor["G"].ToString());
							tabBar.color.b		= byte.Parse(jsonColor["B"].ToString());
							tabBar.color.a		= 255;
							
							string     temp      		= jsonMap["background"] as string;						
							if(!string.IsNullOrEmpty(temp))
							{
								// The background path is the id passed through parse_resource_id.
								// A registered id makes the tab share the existing SourceImage, so
								// it receives the bytes that get loaded.
								tabBar.background.id			    = temp;
								tabBar.background.path			    = parse_resource_id(tabBar.background.id);
								if(!string.IsNullOrEmpty(tabBar.background.id))
								{
									if(!m_scene.images.ContainsKey(tabBar.background.id))
									{
										scene_add_reference_image(tabBar, tabBar.background.id, tabBar.background);
									}
									else
									{
										tabBar.background	= m_scene.images[tabBar.background.id];
									}
								}
							}

							// The keys are read in order. The first missing or invalid one ends
							// the block, so the flags after it keep their defaults of true.
							try{
								tabBar.isTransparent	    = bool.Parse(jsonMap["trasparent"].ToString());
								tabBar.isBackgroundVisible  = bool.Parse(jsonMap["imageVisible"].ToString());
								tabBar.isGesturable		    = bool.Parse(jsonMap["gesturable"].ToString());
							}
							catch(Exception e)
							{
								Console.WriteLine(e);
							}
							
							if(jsonMap.ContainsKey("defaulttab"))
							{
								bool isDefaultTab = false;
								if(bool.TryParse(jsonMap["defaulttab"].ToString(),out isDefaultTab))
								{
									if(isDefaultTab == true)
									{
										// The default position is 1-based: a default tab at y = 2
										// under main bar i = 0 gives (1, 3). A later default tab
										// overrides an earlier one.
										m_scene.defaultLocaltion.x = i + 1;
										m_scene.defaultLocaltion.y = y + 1;
									}
								}
							}

							mainBar.AddChild(tabBar);
    						
    						if(jsonComponents.Count > 0)
    						{
								for(int z=0; z<jsonComponents.Count; z++)
								{
									// A null component throws InvalidPointer, which the outer
									// catch turns into an end of all interface parsing.
									Base currentComponent = parse_user_map_component(jsonComponents[z] as Dictionary<string, object>);
									if(currentComponent ==  null)
									{
										throw new syvelinException(EError.InvalidPointer,"component == null");
									}
									
									tabBar.AddChild(currentComponent);
								}
    						}
    					}
    	    		}
                }
                else
                {
				    // lookupTable maps each entry's UId to its node, and lookupTableNodes maps
				    // child UIds to parent UIds. Attachment waits until every entry exists.
				    Dictionary<string,Tree>         lookupTable     = new Dictionary<string, Tree>();
				    Dictionary<string,string>       lookupTableNodes     = new Dictionary<string, string>();

    	    		for(int i=0; i<jsonUI.Count; i++)
    	    		{
    					Dictionary<string, object>	    jsonElement     = jsonUI[i] as  Dictionary<string, object>;
						string currentId		        = jsonElement["UId"].ToString();

                        // An entry without parentUid is top level (uiLevel 0, Icon style): a
                        // component when referenceUId is present, otherwise a MainBar container.
                        if (!jsonElement.ContainsKey("parentUid"))
                        {
                            Base                       plugable     	        = null;
                            if(jsonElement.ContainsKey("referenceUId"))
                            {
                                plugable                                        = parse_user_list_component(jsonElement);
                                if(plugable ==  null)
						        {
							        throw new syvelinException(EError.InvalidPointer,"component == null");
						        }
                            }
                            else
                            {
                                plugable                            = new MainBar(m_scene);
                                plugable.icons.Add(parse_icon(jsonElement["icon"] as Dictionary<string, object>,plugable));
                            }
							plugable.uiLevel                        = 0;
							plugable.eGfxStyle                      = EGfxStyle.Icon;
					        plugable.name	                        = jsonElement["name"] as string;
					        if(jsonElement.ContainsKey("accesspassword"))
					        {
						        string strPassword	            = jsonElement["accesspassword"].ToString();
						        if(!string.IsNullOrEmpty(strPassword))
						        {
							        plugable.accessPassword	= CalculateMD5Hash(jsonElement["accesspassword"].ToString());
							    }
							    else
							    {
		    					    plugable.accessPassword	= string.Empty;
							    }
    					    }
    					
						    // lookupTable.Add throws on a repeated UId, which stops the interface
						    // parse.
						    m_scene.AddChild(plugable);
						    lookupTable.Add(currentId,plugable);
    					}
                        else
                        {
							/*
							 * 0 = Scene
							 * 1 = MainBar
							 * 2 = Tabs
							 */
                            int                       ui_level     	        = 2;
                            // Compute style
                            EGfxStyle                 ui_gfxStyle     	    = EGfxStyle.Row;

                            // UILevel is required for child entries. "level-12" gives level 1 with
                            // Icon style; any other text gives level 2 with Row style.
                            if(string.Equals(jsonElement["UILevel"].ToString(),"level-12"))
                            {
								ui_gfxStyle                             = EGfxStyle.Icon;
                                ui_level	                            = 1;
                            }
                            else
                            {
                                ui_level	                            = 2;
                            }
                            		
                        	Base                       plugable     	        = null;

						    string parentUiUId                      = jsonElement["parentUid"].ToString();


    					    // A child without referenceUId is a TabBar container; with one, it is
    					    // the referenced component.
    					    if(!jsonElement.ContainsKey("referenceUId"))
    					    {
                                plugable                            = new TabBar(m_scene);
							    plugable.icons.Add(parse_icon(jsonElement["icon"] as Dictionary<string, object>,plugable));
					    	    plugable.name	                    = jsonElement["name"] as string;
						        if(jsonElement.ContainsKey("accesspassword"))
						        {
							        string strPassword	            = jsonElement["accesspassword"].ToString();
							        if(!string.IsNullOrEmpty(strPassword))
							        {
		    						    plugable.accessPassword	= CalculateMD5Hash(jsonElement["accesspassword"].ToString());
								    }
								    else
								    {
				    					plugable.accessPassword	= string.Empty;
								    }
    					        }
                                lookupTable.Add(currentId,plugable);
    					    }
                            else
                            {
                                plugable                            = parse_user_list_component(jsonElement);
					    	    plugable.name	                    = jsonElement["name"] as string;
                                // A null component ends interface parsing through the outer catch.
                                if(plugable ==  null)
						        {
							        throw new syvelinException(EError.InvalidPointer,"component == null");
						        }
						        if(jsonElement.ContainsKey("accesspassword"))
						        {
							        string strPassword	            = jsonElement["accesspassword"].ToString();
							        if(!string.IsNullOrEmpty(strPassword))
							        {
		    						    plugable.accessPassword	= CalculateMD5Hash(jsonElement["accesspassword"].ToString());
								    }
								    else
								    {
				    					plugable.accessPassword	= string.Empty;
								    }
    					        }
                                lookupTable.Add(currentId,plugable);
    					    }
							
							plugable.uiLevel                        = ui_level;
							plugable.eGfxStyle                      = ui_gfxStyle;

                            // Recorded only for children and resolved after the loop, so parents
                            // may appear later in the array than their children.
                            lookupTableNodes.Add(currentId,parentUiUId); // Check at end of loop
                        }
    	    		}
    				
                    foreach(KeyValuePair<string,string> entry in lookupTableNodes)
                    {
                        // The indexer throws for a parentUid that no entry defined, which stops
                        // the remaining attachments.
                        Tree parent     = lookupTable[entry.Value];
                        parent.AddChild(lookupTable[entry.Key]);
                    }
                    lookupTable.Clear();
                    lookupTable             = null;
                    lookupTableNodes.Clear();
                    lookupTableNodes        = null;
                }
	    	}
	    	catch(Exception e)
	    	{
	    		Console.WriteLine(e);
	    	}
	    }
	   	
	   	/**
	     * Parse the root container part of the json file
	     */
	    private void parse_user_root()
	    {
	    	// Copies scene-wide settings from the user entry. name and description are required.
	    	// The bar, canvas and background settings are read only in map style, so
	    	// parse_user_ui_style must run first. Any error is logged and ends the remaining
	    	// settings.
	    	try
	    	{
				m_scene.name				        = m_jsonCurrentUser ["name"].ToString();
				m_scene.description			        = m_jsonCurrentUser ["description"].ToString();
				m_scene.isArabic			        = false;
				if(m_jsonCurrentUser.ContainsKey("isArabic"))
				{
					// TryParse writes false on failure; the explicit reset leaves the same result.
					if(!bool.TryParse(m_jsonCurrentUser ["isArabic"].ToString(),out m_scene.isArabic))
					{
						m_scene.isArabic	        = false;
					}
				}
				
				m_scene.locale				        = "en-US";
				if(m_jsonCurrentUser.ContainsKey("locale"))
				{
					m_scene.locale                      = m_jsonCurrentUser ["locale"].ToString();
				}
				
				if(m_jsonCurrentUser.ContainsKey("logoutIcon"))
				{
					m_scene.logoutIcon.icons.Add(parse_icon(m_jsonCurrentUser ["logoutIcon"] as Dictionary<string, object>,m_scene.logoutIcon));
				}
				if(m_scene.isGuiMapStyle)
				{
    				m_scene.mainBarFontSize = 18;
    				if(m_jsonCurrentUser.ContainsKey("primaryBarFontsHeight"))
    				{
        				// The font size falls back to 18 when the key is absent or not an integer.
        				if(!int.TryParse(m_jsonCurrentUser ["primaryBarFontsHeight"].ToString(),out m_scene.mainBarFontSize))
        				{
    					    m_scene.mainBarFontSize	    = 18;
        				}
        			}
        			
					if(m_jsonCurrentUser.ContainsKey("canvas"))
					{
						Dictionary<string,object>	canvas = m_jsonCurrentUser["canvas"] as Dictionary<string,object>;
						m_scene.canvas.w	            = int.Parse(canvas["w"].ToString());
						m_scene.canvas.h	            = int.Parse(canvas["h"].ToString());
					}
					
					if(m_jsonCurrentUser.ContainsKey("leftBar"))
					{
						// leftBar being present implies that topBar, flipLeftBar and flipTopBar
						// are present too; a missing one throws.
						m_scene.mainBarWidth            = int.Parse(m_jsonCurrentUser["leftBar"].ToString());
						m_scene.tabBarHeight            = int.Parse(m_jsonCurrentUser["topBar"].ToString());

						m_scene.isMainBarFlipped        = bool.Parse(m_jsonCurrentUser["flipLeftBar"].ToString());
						m_scene.isTabBarFlipped         = bool.Parse(m_jsonCurrentUser["flipTopBar"].ToString());
					}
					
					if(m_jsonCurrentUser.ContainsKey("barColor"))
					{
						string strHex = m_jsonCurrentUser["barColor"].ToString();
						if(string.IsNullOrEmpty(strHex))
						{
							m_scene.barsColors.r=m_scene.barsColors.g=m_scene.barsColors.b=0;
						}
						else
						{
							// Expects hex digits without '#' or "0x", which NumberStyles.HexNumber
							// rejects. "1E90FF" gives r 30, g 144, b 255. An empty value gives
							// black, and alpha is set separately below.
							int hex = int.Parse(strHex, System.Globalization.NumberStyles.HexNumber);
							m_scene.barsColors.r = (byte)((hex >> 16) & 0xFF);
							m_scene.barsColors.g = (byte)((hex >> 8) & 0xFF);
							m_scene.barsColors.b = (byte)((hex) & 0xFF);			
						}
					}
					
					if(m_jsonCurrentUser.ContainsKey("barAlpha"))
					{
					    string temp = m_jsonCurrentUser["barAlpha"] as string;
						if(!string.IsNullOrEmpty(temp))
						{
						    // barAlpha is a percentage: "50" gives 0.5 × 255 = 127.5, truncated to
						    // 127 by the byte cast, and "100" gives 255. A missing key or empty
						    // value gives 255.
						    m_scene.barsColors.a = (byte)((float.Parse(temp, CultureInfo.InvariantCulture)/100) * (float)255);
						}
						else
						{
						    m_scene.barsColors.a = 255;
						}
					}
					else
					{
					    m_scene.barsColors.a = 255;
					}
					
					if(m_jsonCurrentUser.ContainsKey("barBlur"))
					{
						m_scene.isBlurred               = bool.Parse(m_jsonCurrentUser["barBlur"].ToString());
					}
					

					if(m_jsonCurrentUser.ContainsKey("backgroundImage"))
					{
						
						SourceImage 	parseImage 	= new SourceImage();
						parseImage.id 				= m_jsonCurrentUser["backgroundImage"] as string;
						// The path is the id with everything before the first "../" removed, as
						// parse_resource_id does.
						parseImage.path 				= parse_resource_id(parseImage.id);
						m_scene.sceneBackgroundImage	= new SourceImage();
						m_scene.sceneBackgroundImage.id 	= parseImage.id;
						m_scene.sceneBackgroundImage.path	= parseImage.path;
						if(!string.IsNullOrEmpty(parseImage.id))
						{
							if(!m_scene.images.ContainsKey(parseImage.id))
							{
								scene_add_reference_image(m_scene, parseImage.id, parseImage);
							}
							else
							{
								m_scene.sceneBackgroundImage = m_scene.images[parseImage.id];
							}
						}
						
						
					}
					
					if(m_jsonCurrentUser.ContainsKey("backgroundColor"))
					{
						string strHex		= m_jsonCurrentUser["backgroundColor"].ToString();
						if(string.IsNullOrEmpty(strHex))
						{
							m_scene.sceneBackgroundColor.r=m_scene.sceneBackgroundColor.g=m_scene.sceneBackgroundColor.b=0;
						}
						else
						{
							// Same hex decoding as barColor. Empty text gives black and alpha is
							// not touched.
							int hex = int.Parse(strHex, System.Globalization.NumberStyles.HexNumber);
							m_scene.sceneBackgroundColor.r = (byte)((hex >> 16) & 0xFF);
							m_scene.sceneBackgroundColor.g = (byte)((hex >> 8) & 0xFF);
							m_scene.sceneBackgroundColor.b = (byte)((hex) & 0xFF);			
						}
					}
					
					if(m_jsonCurrentUser.ContainsKey("backgroundLetterBox"))
					{
						m_scene.sceneBackgroundImageLetterBox           = bool.Parse(m_jsonCurrentUser["backgroundLetterBox"].ToString());
					}
					
				}
	    	}
	    	catch(Exception e)
	    	{
	    		Console.WriteLine(e);
	    	}
	    }
	    
	    private void parse_user_ui_style()
	    {
	    	// Decides between map style (isGuiMapStyle true, the default) and classic style.
	    	// userInterfaceStyle "classic" in any case chooses classic, and any other value
	    	// chooses map. Without that key, classic is chosen when any interface entry has a
	    	// parentUid. A missing UI key throws and leaves map style.
	    	try
	    	{
	    	    m_scene.isGuiMapStyle           = true;
	    	    
	    		List<object> jsonUI = m_jsonCurrentUser ["UI"] as List<object>;
	    		if(m_jsonCurrentUser.ContainsKey("userInterfaceStyle"))
	    		{
	    		    string uis_style            = m_jsonCurrentUser["userInterfaceStyle"].ToString();
	    		    if(string.Equals(uis_style,"classic",StringComparison.OrdinalIgnoreCase))
	    		    {
	    		        m_scene.isGuiMapStyle   = false;
	    		    }
	    		    else
	    		    {
	    		        m_scene.isGuiMapStyle   = true;
	    		    }
	    		}
	    		else
	    		{
    	    		for(int i=0; i<jsonUI.Count; i++)
    	    		{
    					Dictionary<string, object>	jsonElement     = jsonUI[i] as  Dictionary<string, object>;
                        if (jsonElement.ContainsKey("parentUid"))
                        {
                            m_scene.isGuiMapStyle           = false;
                            break;
                        }
                    }
    	    	}
	    	}
	    	catch(Exception e)
	    	{
	    		Console.WriteLine(e);
	    	}
	    }
	    
	    
	    /// <summary>
	    /// Builds one Icon from its JSON and computes where it sits on its sheet. position, color,
	    /// size, setSize, enableColors and srcId are required; scaleFactor (default 1) and status
	    /// are optional. The first use of a sheet registers it in scene.images, which decides what
	    /// gets loaded. On any error the icon comes back with default fields and no texture
	    /// transform, and the error is only logged.
	    /// </summary>
	    private Icon parse_icon(Dictionary<string, object> jsonIcon,Base node)
	    {
	    	Icon recult	= new Icon();

        	try
	    	{
	    	    Dictionary<string,object>  position   = jsonIcon["position"] as Dictionary<string, object>;
	    		Dictionary<string,object>  color      = jsonIcon["color"] as Dictionary<string, object>;
	    		Dictionary<string,object>  size       = jsonIcon["size"] as Dictionary<string, object>;
	    		Dictionary<string,object>  canvasSize = jsonIcon["setSize"] as Dictionary<string, object>;
	    		
	    		recult.position.x	   = int.Parse(position["x"].ToString());
				recult.position.y	   = int.Parse(position["y"].ToString());
				         
				recult.color.r		   = byte.Parse(color["R"].ToString());
	            recult.color.g		   = byte.Parse(color["G"].ToString());
	            recult.color.b		   = byte.Parse(color["B"].ToString());
	            recult.color.a		   = 255;
	            
	            recult.size.w		   = int.Parse(size["w"].ToString());
				recult.size.h		   = int.Parse(size["h"].ToString());
				                
	            recult.canvasSize.w	   = int.Parse(canvasSize["w"].ToString());
				recult.canvasSize.h	   = int.Parse(canvasSize["h"].ToString());              
				
				if(jsonIcon.ContainsKey("scaleFactor"))
				{
					recult.scaleFactor	= float.Parse(jsonIcon["scaleFactor"].ToString(),CultureInfo.InvariantCulture);
				}
				else
				{
					recult.scaleFactor	= 1;
				}
				
				recult.enableColors	   = bool.Parse(jsonIcon["enableColors"].ToString());
				
				
				if(jsonIcon.ContainsKey("status") && !string.IsNullOrEmpty(jsonIcon["status"].ToString()))
				{
				    recult.status	   = int.Parse(jsonIcon["status"].ToString());
				}
				
				recult.srcId	= jsonIcon["srcId"] as string;
				if(m_mapIconsPans.ContainsKey(recult.srcId))
				{
					SourceImage	image = m_mapIconsPans[recult.srcId];
					if(!string.IsNullOrEmpty(image.id))
					{
						if(!m_scene.images.ContainsKey(image.id))
						{
							scene_add_reference_image(node, image.id, image);
						}
					}
				}
				else
				{
				    // Every icon must name an indexed sheet; this throw lands in the catch below.
				    throw new syvelinException(EError.Failed,"No " + recult.srcId + " found in m_mapIconsPans");
				}


				// Needs size, position and setSize already filled, because the transform is
				// derived from them.
				Icon.ComputeTextureTransform(recult);
				
	    	}
	    	catch(Exception e)
	    	{
	    		Console.WriteLine(e);
	    	}
	    	return recult;
	    }
	   	
	   	/// <summary>
	   	/// Removes everything before the first "../" plus its two dots, keeping the slash:
	   	/// "../img/a.png" gives "/img/a.png" and "x/../y.png" gives "/y.png". Text without "../",
	   	/// as well as null or empty text, comes back unchanged.
	   	/// </summary>
	   	private string parse_resource_id(string resource)
	   	{
	   		string	ret		= resource;
	   		
	   		try
			{
		   		if(!string.IsNullOrEmpty(resource))
		   		{
		   			int index	= resource.IndexOf("../");
		   			if(index > -1)
		   			{
		   				ret	= resource.Substring(index+2);
		   			}
		   		}
		    }
	    	catch(Exception e)
	    	{
	    		Console.WriteLine(e);
	    	}
	   		
	   		return ret;
	   	}
	   	
	    #endregion Parse functions
	    
	    #region Resource Loaders
		/// <summary>
		/// Loads the bytes for an image's normal path and, when pathSelected is set, for its
		/// selected path. Images whose id is not registered are skipped. A failed load is logged
		/// and rethrown as syvelinException naming the path, which stops the rest of the image loop
		/// in Parse.
		/// </summary>
		private void load_images_from_db(SourceImage image)
		{
			string path	= string.Empty;
			try
			{
				if(m_scene.images.ContainsKey(image.id))
				{					
					path			= image.path;
			    	image.data  	= Data.Eden.LoadImage(m_dbPath,path,false);
        	
			    	if(!string.IsNullOrEmpty(image.pathSelected))
			    	{
						path			= image.pathSelected;
			    		image.dataSelected	= Data.Eden.LoadImage(m_dbPath,path,false);
			    	}
				}
			}
			catch(Exception e)
			{
				Console.WriteLine(e);
				throw new syvelinException(EError.Failed,"Can not load resource " + path);
			}
		}
		

	    #endregion Resource Loaders
	    
	    #region Component scene functions
	    
	    /// <summary>
	    /// Adds the node to the list for its reference; lists allow several nodes per reference,
	    /// and the same node twice. It also records calendar references, indexes each tag and
	    /// indexes logic components. Tags and the logic flag must be set before this call; nothing
	    /// adds them to the indexes later.
	    /// </summary>
	    private void scene_update_component_reference(string     reference, Base item)
	    {
			if(m_scene.components.ContainsKey(reference))
			{
				List<Base>  temp = m_scene.components[reference];
				temp.Add(item);
			}
			else
			{
				List<Base>  temp = new List<Base>();
				temp.Add(item);
				m_scene.components.Add(reference,temp);
			}
			
			// Creates an empty entry keyed by the node's own reference. Parse later uses these
			// keys to find calendar nodes and give them the timer collection.
			if(item.eType == EType.WeekTimerCalendar && !m_scene.weekTimersCalendars.ContainsKey(item.reference))
			{
			    m_scene.weekTimersCalendars.Add(item.reference,new List<Base>());
			}
			
			if(item.tags != null)
			{
				for(int i=0; i<item.tags.Length; i++)
				{
					scene_update_component_tags_reference(item.tags[i],item);
				}
			}
			
			if(item.isLogicComponent)
			{
			    scene_update_logic_component_reference(reference,item);
			}
	    }
	    
	    /// <summary>
	    /// Same append-or-create pattern for the logic component index.
	    /// </summary>
	    private void scene_update_logic_component_reference(string     reference, Base item)
	    {
			if(m_scene.logicComponents.ContainsKey(reference))
			{
				List<Base>  temp = m_scene.logicComponents[reference];
				temp.Add(item);
			}
			else
			{
				List<Base>  temp = new List<Base>();
				temp.Add(item);
				m_scene.logicComponents.Add(reference,temp);
			}
	    }
	    
	    /// <summary>
	    /// Same append-or-create pattern for the tag index, keyed by the lowercase tag text.
	    /// </summary>
	    private void scene_update_component_tags_reference(string     reference, Base item)
	    {
			if(m_scene.componentsTags.ContainsKey(reference))
			{
				List<Base>  temp = m_scene.componentsTags[reference];
				temp.Add(item);
			}
			else
			{
				List<Base>  temp = new List<Base>();
				temp.Add(item);
				m_scene.componentsTags.Add(reference,temp);
			}
	    }
	    
	    /// <summary>
	    /// Dictionary.Add throws on an id that is already registered, so every caller checks
	    /// ContainsKey first.
	    /// </summary>
	    private void scene_add_reference_image(Base node,string id, SourceImage image)
	    {
	   		m_scene.images.Add(id,image);
	    }
	    
	    
	    #endregion Component scene functions

	    #region Private
	    
	    /// <summary>
	    /// Empties the temporary parse state. The JSON dictionaries are cleared in place, so any
	    /// other code still holding one of those objects sees it empty. SourceImage objects
	    /// referenced from scene.images are not affected.
	    /// </summary>
	    private void destroy_parse_source_data()
	    {
	    	try
	    	{
				m_mapIconsPans.Clear();
				m_jsonComponents.Clear();

				if(m_jsonCurrentUser != null)
				{
					m_jsonCurrentUser.Clear();
					m_jsonCurrentUser = null;
				}
				if(m_jsonIconsPans != null)
				{
					m_jsonIconsPans.Clear();
					m_jsonIconsPans = null;
				}
				if(m_jsonRoot != null)
				{
					m_jsonRoot.Clear();
					m_jsonRoot = null;
				}
	              
	            m_linkedComponents.Clear();

				m_gui_linked_components.Clear();
				
	    	}
	    	catch(Exception e)
	    	{
	    		Console.WriteLine(e);
	    	}
	    }
	    
	    #endregion Private
	    
	    #region structs
	    /// <summary>
	    /// Integer width and height in pixels.
	    /// </summary>
	    public class SizePx
		{
			public int 			w;
			public int			h;
			
			public SizePx(){}
			
			public void Init()
			{
				w	= h = 0;
			}
			
			public override string ToString()
			{
				return string.Format("[SizePx][{0}x{1}]",this.w,this.h);
			}
		}
		
	    /// <summary>
	    /// Integer pixel position; TextureTransform also uses it for a pixel size.
	    /// </summary>
	    public class PositionPx
		{
			public int 			x;
			public int			y;
		
			public PositionPx(){}
		
			public void Init()
			{
				x = y = 0;
			}
		
			public override string ToString()
			{
				return string.Format("[PositionPx][{0},{1}]",this.x,this.y);
			}
		}
		
		/// <summary>
		/// Init sets all four channels to 0, alpha included, so an initialized color is fully
		/// transparent black until alpha is set.
		/// </summary>
		public class ColorByte
		{
			public byte g;
			public byte b;
			public byte r;
			public byte a;
			
			public ColorByte() {}
			
			public void Init()
			{
				r = g = b = (byte) (a = 0);
			}
		}
		
	    /// <summary>
	    /// Float width and height, used for a node's width and height scale factors.
	    /// </summary>
	    public class SizeUnit
		{
			public float 			w;
			public float			h;
			
			public SizeUnit(){}

			
			public void Init()
			{
				w	= h = 0;
			}
		}
	    
	    
		/// <summary>
		/// Where an icon lies on its sheet: size and offset hold [x, y] as fractions of the sheet,
		/// and the pixel fields hold the same placement in pixels.
		/// </summary>
		public class TextureTransform
		{
			public float []		size		= new float[2];
			public float [] 	offset		= new float[2];
			
			public PositionPx	pixelPosition	= new PositionPx();
			public PositionPx	pixelSize		= new PositionPx();
						
			public TextureTransform(){}
						
			public void Init()
			{
				size[0] = size[1] = offset[0] = offset[1] = 0;
				pixelPosition.Init();
				pixelSize.Init();
			}
			
		}
		
		/// <summary>
		/// Image descriptor. Nodes that resolve the same id through scene.images share one
		/// instance, so bytes loaded into it reach all of them.
		/// </summary>
		public class SourceImage
		{
			public string			id				= string.Empty;
			public string			path			= string.Empty;
			public string			pathSelected	= string.Empty;
			public byte [] 			data			= null;
			public byte []	 		dataSelected	= null;			
			public bool				isIcons			= false;
			public SizePx			imageSize		= new SizePx();
			public SizePx			iconsSize		= new SizePx();
			
			
			
			public SourceImage(){}
			
			public void Init()
			{
				id					= string.Empty;
				path				= string.Empty;
				pathSelected		= string.Empty;
				data				= null;
				dataSelected		= null;
				imageSize.w			= imageSize.h = iconsSize.w = iconsSize.h = 0;
				isIcons				= false;
			}
			public override string ToString()
			{
				return string.Format("[SourceImage][id={0},path={1},pathSelected={2},isIcons={3},imageSize={4},iconsSize={5}]",this.id,this.path,this.pathSelected,this.isIcons,this.imageSize,this.iconsSize);
			}
			
		}	    
	    
	    /// <summary>
	    /// One icon cut from a sheet, with its tint color, status and placement.
	    /// </summary>
	    public class Icon
	    {
			public string                           name                    = string.Empty;
			
			public TextureTransform		            textureTransform	    = new TextureTransform();
			public PositionPx		                position	            = new PositionPx();
			public ColorByte                        color                   = new ColorByte();
			public SizePx				            size	                = new SizePx();
			public SizePx				            canvasSize	            = new SizePx();
			
			public float					        scaleFactor	            = 1.0f;
			
			public bool							    enableColors            = false;
			public int							    status                  = 0;
			
			public string							srcId                   = string.Empty;
			
			public Icon() { }
			
			public void Init()
			{
				name						        = string.Empty;
			
				textureTransform.Init();
				position.Init();
				color.Init();
				size.Init();
				canvasSize.Init();

				scaleFactor						    = 1.0f;
				enableColors 					    = false;
				status							    = 0;
				
				srcId							    = string.Empty;
			}
			
			/// <summary>
			/// Converts an icon's pixel rectangle into sheet fractions, with the y origin flipped
			/// to the bottom. Example with a 256×256 sheet, icon at (64, 32) and size 32×32: size
			/// becomes 0.125 on both axes and xOffset becomes -64. currentPositionY becomes 256 -
			/// (-32 + 32) = 256. So offset is (-0.25, 1.0) and pixelPosition is (-64, 256).
			/// </summary>
			public static void ComputeTextureTransform(Icon icon)
			{
				float canvasWidth = icon.canvasSize.w;
				float canvasHeight = icon.canvasSize.h;
				
				icon.textureTransform.size[0] = icon.size.w / canvasWidth;
				icon.textureTransform.size[1] = icon.size.h / canvasHeight;
				
				// The modulo wraps positions past the sheet: x = 300 on a 256-wide sheet gives 44,
				// and after the sign change -44. The arithmetic is in float, so a zero sheet size
				// gives non-finite results.
				float xOffset = (canvasWidth-(canvasWidth-icon.position.x)) % canvasWidth * -1;
				float yOffset = (canvasHeight-(canvasHeight-icon.position.y)) % canvasHeight * -1;
				
				float currentPositionX = xOffset  + icon.size.w ;
				float currentPositionY = yOffset  + icon.size.h ;

				yOffset = canvasHeight - yOffset;
				currentPositionY = canvasHeight - currentPositionY;
				
				xOffset /= canvasWidth;
				yOffset /= canvasHeight;
				currentPositionX /= canvasWidth;
				currentPositionY /= canvasHeight;

				icon.textureTransform.offset[0] = xOffset;
				icon.textureTransform.offset[1] = currentPositionY;
				

				icon.textureTransform.pixelPosition.x 		= (int)(xOffset * (float)icon.canvasSize.w);
				icon.textureTransform.pixelPosition.y 		= (int)(currentPositionY * (float)icon.canvasSize.h);
				
				icon.textureTransform.pixelSize.x			= icon.size.w;
				icon.textureTransform.pixelSize.y			= icon.size.h;
			}
						
	    }	    
	    #endregion structs
	    
	    #region client/server commands
	   	/// <summary>
	   	/// Origin of a value change: Eve for values taken from incoming frames or replies, Model
	   	/// for values set locally through SetValue.
	   	/// </summary>
	   	public enum EChanger
	    {
	    	Eve		= 0,
	    	Model	= 1,
	    }
	    
	   	/// <summary>
	   	/// Command text and arguments prepared by RemoteScenario.SetValue; wantsReturn is true only
	   	/// for the save command.
	   	/// </summary>
	   	public class LogicCommand
	  	{
	  		public bool				wantsReturn	    = false;
	  		public string			command		    = string.Empty;
	  		public string			args		    = string.Empty;
	  		
	  		public LogicCommand(){}
	  		
	  		
	  		public void Init()
	  		{
	  			wantsReturn        = false;
	  			command	           = string.Empty;
	  			args                = string.Empty;
	  		}
	  		
			public override string		ToString()
			{
				return string.Format("[LogicCommand] wantsReturn={0},command={1},args={2}", this.wantsReturn, this.command,this.args);
			}
	  	
	    }
	   	#endregion client/server commands
	    
	   	#region Nodes
	 	/// <summary>
	 	/// Common node: identity, tags, interface placement, hide/disable rules, the
	 	/// waiting-for-reply flag, week timer state and change callbacks. Subclasses add a typed
	 	/// value, a SetValue(IFrame) that applies incoming data, and local setters that mark the
	 	/// node as waiting.
	 	/// </summary>
	 	public class Base : Tree
	    {		
	    	/// <summary>
	    	/// Callback signatures for value changes, timer changes and hide/disable changes, each
	    	/// receiving the node that changed.
	    	/// </summary>
	    	public delegate void			PtrOnValueChangeCallback(Base sender, EChanger eChanger);
	    	public delegate void			PtrOnTimerChangeCallback(Base sender, SceneWeekTimer oTimer, EChanger eChanger);
	    	public delegate void			PtrOnGuiBehaviourChangeCallback(Base sender);
	    	
	    	/// <summary>
	    	/// Local setters set this to true; an incoming frame with Physical or Response scope
	    	/// clears it.
	    	/// </summary>
	    	protected bool								m_isWaitingResponse		= false;
	    	protected PtrOnValueChangeCallback			m_onValueChangeCallback;
	    	
	    	#region week timer members
	    	/// <summary>
	    	/// Created on first need from the scene's timers and filtered to this node's numeric
	    	/// reference; it stays null for a non-numeric reference.
	    	/// </summary>
	    	private SceneWeekTimerCollection					m_timers;
		    /// <summary>
		    /// Per timer id: true after SetTimer until a timer_get or timer_set reply for that id
		    /// arrives.
		    /// </summary>
		    private Dictionary<uint,bool>						m_watingTimerResponse 	    = new Dictionary<uint, bool>();
	    	private PtrOnTimerChangeCallback			m_onTimerChangeCallback;	    
	    	#endregion  week timer members
	    	#region gui linked members
			protected PtrOnValueChangeCallback			m_onLinkValueChangeCallback; // Called when a linked component has a value change
			protected PtrOnGuiBehaviourChangeCallback	m_onGuiBehaviourChangeCallback;
	    	#endregion gui linked members
	    	
		    protected bool							    m_isLogicComponent		= false;
	      	
		    public string							    name					= string.Empty;
		    public string							    usertitle				= string.Empty;
		    public string							    reference				= string.Empty;
		    public string[]							    tags					= null;
		    /// <summary>
		    /// Classic interface depth: 0 for top entries, 1 for "level-12" entries and 2 for
		    /// deeper ones.
		    /// </summary>
		    public int								    uiLevel					= 0;
		    public EGfxStyle						    eGfxStyle				= EGfxStyle.Icon;
		    public bool								    withoutCache			= false;
		    
			/* user controlled params */
		    public string							    hideIcon				= string.Empty;
		    public string							    hideIconValue 			= string.Empty;
		    
		    public string							    disableIcon 			= string.Empty;
		    public string							    disableIconValue 		= string.Empty;

		    public string							    accessPassword			= string.Empty;

		    public EComponentGuiViewMode			    viewMode				= EComponentGuiViewMode.Classic;
		    public bool								    readOnly				= false;

		    public bool								    disableCircle			= false;



		    public List<Icon>						    icons					= new List<Icon>();
		    public PositionPx						    position				= new PositionPx();
		    public float							    scaleFactor				= 1.0f;
		    public SizeUnit							    scaleSize				= new SizeUnit();


		    public bool								    isDisable				= false;
		    public bool								    isHide					= false;
		    public bool								    isTimed					= false;
		    
		    protected Scene							    m_scene					= null;



	      	/// <summary>
	      	/// scene is null only when Scene itself calls it; Scene then points m_scene at itself.
	      	/// </summary>
	      	public Base(Scene scene)
			{
				m_scene						            = scene;
			}
			
			public bool							        isWaitingResponse
			{
				get
				{
					return m_isWaitingResponse;
				}
			}
			
			public PtrOnValueChangeCallback		        onValueChangeCallback
			{
				get
				{
					return m_onValueChangeCallback;
				}
				set
				{
					m_onValueChangeCallback = value;
				}
			}
			
	    	#region week timer members
			/// <summary>
			/// Creates the timer view on first call and marks every timer week id as not waiting.
			/// It returns null when the reference does not parse as uint.
			/// </summary>
			public SceneWeekTimerCollection		        GetTimers()
			{
				if(m_timers == null)
				{
				    uint tid        = 0;
				    if(uint.TryParse(reference,out tid))
				    {
					    m_timers                                = new SceneWeekTimerCollection(this.scene.timers);
                        m_timers.SetParameterID(tid);
                        uint[] ids  = m_timers.GetAllTimersWeekIDs();
                        for(int i=0; i<ids.Length; i++)
                        {
                            m_watingTimerResponse.Add(ids[i],false);
                        }
                    }
				}
				return m_timers;
			}
			
			/// <summary>
			/// With a timer, returns that timer's flag, or false for an unknown id. Without one,
			/// returns true only when every tracked timer is waiting: 3 timers with 2 waiting give
			/// false, and no timers give false.
			/// </summary>
			public bool							        IsWaitingTimerResponse(SceneWeekTimer timer = null)
			{
				if(timer != null)
				{
				    if(m_watingTimerResponse.ContainsKey(timer.tid))
				    {
				        return m_watingTimerResponse[timer.tid];
				    }
				}
				else
				{
				    int waitingState    = 0;
				    if(m_watingTimerResponse.Count > 0)
				    {
				        foreach(KeyValuePair<uint,bool> entry in m_watingTimerResponse)
				        {
				            if(entry.Value == true)
				            {
				                waitingState++;
				            }
				        }
				        return (waitingState == m_watingTimerResponse.Count);
				    }
				}
				return false;
			}			
			
			public PtrOnTimerChangeCallback	            onTimerChangeCallback
			{
				get
				{
					return m_onTimerChangeCallback;
				}
				set
				{
					m_onTimerChangeCallback = value;
				}
			}
	    	#endregion week timer members
	    	#region gui linked members
			public PtrOnValueChangeCallback				onLinkValueChangeCallback
			{
				get
				{
					return m_onLinkValueChangeCallback;
				}
				set
				{
					m_onLinkValueChangeCallback = value;
				}
			}
			
			/**
			 * Hooks on the value change callback of the linked component, 
			 * computing gui behaviour and dispatching the link callback. 
			 */
			public void									SetLinkWith(Base linkedParameter)
			{
                // Subscribes an anonymous handler with +=, so each call adds another handler and
                // none can be removed. On each change of the linked node, this node's rules are
                // re-evaluated against it and the link callback is forwarded.
                linkedParameter.onValueChangeCallback  += delegate(Base sender, EChanger eChanger)
                {
                    compute_gui_behaviour(sender,true);
                    // Execute callback is needed
                    if(m_onLinkValueChangeCallback != null)
                    {
                        m_onLinkValueChangeCallback(sender,eChanger);
                    }
                };
			}
							
			/// <summary>
			/// Evaluates the rules with this node as sender, which is how "always" and "never" take
			/// effect.
			/// </summary>
			public void									ComputeGuiBehaviour()
			{
				compute_gui_behaviour(this);
			}
			
			public PtrOnGuiBehaviourChangeCallback		onGuiBehaviourChangeCallback
			{
				get
				{
					return m_onGuiBehaviourChangeCallback;
				}
				set
				{
					m_onGuiBehaviourChangeCallback = value;
				}
			}
	    	#endregion gui linked members

			/// <summary>
			/// Sets isHide and isDisable. When sender is another node whose reference equals
			/// hideIcon or disableIcon, its value is tested with SceneMath.SimpleLogic Equal
			/// against the configured value; only Switch, InfoColor and InfoText senders count.
			/// When sender is this node, "always" and "never" set the flags directly. Nothing is
			/// evaluated unless hideIcon is non-empty, including disable rules.
			/// </summary>
			private void compute_gui_behaviour(Base sender, bool bDispatchEvent = true)
			{
				if(!string.IsNullOrEmpty(this.hideIcon))
				{
					if(sender.reference != this.reference)
					{
						if(sender.reference == this.hideIcon)
						{
							Switch	    switcher    = sender as Switch;
							InfoColor   infoColor   = sender as InfoColor;
							InfoText    infoText    = sender as InfoText;
							
							if(switcher != null)
							{
								if(SceneMath.SimpleLogic(SceneMath.EOperands.Equal,switcher.value,this.hideIconValue))
								{
									this.isHide = true;
								}
								else
								{
									this.isHide = false;
								}
							}
							else if(infoColor != null)
							{
								if(SceneMath.SimpleLogic(SceneMath.EOperands.Equal,infoColor.value,this.hideIconValue))
								{
									this.isHide = true;
								}
								else
								{
									this.isHide = false;
								}
							}
							else if(infoText != null)
							{
								if(SceneMath.SimpleLogic(SceneMath.EOperands.Equal,infoText.value,this.hideIconValue))
								{
									this.isHide = true;
								}
								else
								{
									this.isHide = false;
								}
							}
						}
						
						if(sender.reference == this.disableIcon)
						{
							Switch	    switcher    = sender as Switch;
							InfoColor   infoColor   = sender as InfoColor;
							InfoText    infoText    = sender as InfoText;

							if(switcher != null)
							{
								if(SceneMath.SimpleLogic(SceneMath.EOperands.Equal,switcher.value,this.disableIconValue))
								{
									this.isDisable = true;
								}
								else
								{
									this.isDisable = false;
								}
							}
							else if(infoColor != null)
							{
								if(SceneMath.SimpleLogic(SceneMath.EOperands.Equal,infoColor.value,this.disableIconValue))
								{
									this.isDisable = true;
								}
								else
								{
									this.isDisable = false;
								}
							}
							else if(infoText != null)
							{
								if(SceneMath.SimpleLogic(SceneMath.EOperands.Equal,infoText.value,this.disableIconValue))
								{
									this.isDisable = true;
								}
								else
								{
									this.isDisable = false;
								}
							}
						}
					}
					else
					{
						// Some basic check
						switch(this.hideIcon.ToLower())
						{
							case "always":
							{
								this.isHide = true;
							}
							break; // case always
							
							case "never":
							{
								this.isHide = false;
							}
							break; // case never
							
							default:
							{
								if(sender.reference == this.hideIcon)
								{
									Switch	switcher = sender as Switch;
									InfoColor infoColor = sender as InfoColor;
									InfoText infoText = sender as InfoText;
									
									if(switcher != null)
									{
										if(SceneMath.SimpleLogic(SceneMath.EOperands.Equal,switcher.value,this.hideIconValue))
										{
											this.isHide = true;
										}
										else
										{
											this.isHide = false;
										}
									}
									else if(infoColor != null)
									{
										if(SceneMath.SimpleLogic(SceneMath.EOperands.Equal,infoColor.value,this.hideIconValue))
										{
											this.isHide = true;
										}
										else
										{
											this.isHide = false;
										}
									}
									else if(infoText != null)
									{
										if(SceneMath.SimpleLogic(SceneMath.EOperands.Equal,infoText.value,this.hideIconValue))
										{
											this.isHide = true;
										}
										else
										{
											this.isHide = false;
										}
									}
								}
							}
							break; // default
						}
						
						switch(this.disableIcon.ToLower())
						{
							case "always":
							{
								this.isDisable = true;
							}
							break; // case always
							
							case "never":
							{
								this.isDisable = false;
							}
							break; // case never
							
							default:
							{
								if(sender.reference == this.disableIcon)
								{
									Switch	switcher = sender as Switch;
									InfoColor infoColor = sender as InfoColor;
									InfoText infoText = sender as InfoText;
									
									if(switcher != null)
									{
										if(SceneMath.SimpleLogic(SceneMath.EOperands.Equal,switcher.value,this.disableIconValue))
										{
											this.isDisable = true;
										}
										else
										{
											this.isDisable = false;
										}
									}
									else if(infoColor != null)
									{
										if(SceneMath.SimpleLogic(SceneMath.EOperands.Equal,infoColor.value,this.disableIconValue))
										{
											this.isDisable = true;
										}
										else
										{
											this.isDisable = false;
										}
									}
									else if(infoText != null)
									{
										if(SceneMath.SimpleLogic(SceneMath.EOperands.Equal,infoText.value,this.disableIconValue))
										{
											this.isDisable = true;
										}
										else
										{
											this.isDisable = false;
										}
									}
								}
							}
							break; // default
						}
					}
					
					/*
					 * Gui behaviour compute done ! 
					 * Update the component content gui.
					 */
					if(bDispatchEvent)
					{
						if(this.m_onGuiBehaviourChangeCallback != null && this != null)
						{
							m_onGuiBehaviourChangeCallback(this);
						}
					}
				}
			}
			
			/**
			 * Returns the EType associated with this component.
			 */
	    	public virtual EType				eType
	    	{
	    		// Each subclass overrides this with its own member.
	    		get
	    		{
	    			return EType.Base;
	    		}
	    	}

			/**
			 * If set to true, this component is the counterpart of a board component that does not require value over the air.
			 */
			public bool							isLogicComponent
			{
				// Set only by subclass Init overrides; RemoteScenario sets it to true and
				// WeekTimer sets it to false.
				get
				{
					return m_isLogicComponent;
				}
			}
	
			/**
			 * This method returns the Scene instance associated with this node. Can return null if tree is outside of a scene.
			 */
			public Scene						scene
			{
                // Points to the owning Scene; for a Scene it points to itself.
                get
                {
                    return m_scene;
                }
			}
			
			public override string				ToString()
			{
				return string.Format("[Base] type={0},reference={1},name={2},gfxStyle{3}", eType, reference,name,eGfxStyle);
			}
						
			/**
			 * Base init
			 */
			public virtual void	Init()
			{
				// Resets identity, placement and rule fields and drops the timer view. Callbacks,
				// usertitle, accessPassword, scaleSize and tree children are not reset. Parsers
				// call Init before filling fields, because it clears name, reference and icons.
				m_isWaitingResponse		= false;
				m_isLogicComponent		= false;

				if(m_timers != null)
				{
					m_watingTimerResponse.Clear();
		        	m_timers.DeleteAllTimersWeek();
		        	m_timers                = null;
				}
				
				name						= string.Empty;
				reference					= string.Empty;
				uiLevel						= 0;
				eGfxStyle					= EGfxStyle.Icon;
				tags						= null;
				withoutCache				= false;
		
				icons.Clear();
				position.Init();
				scaleFactor					=	1.0f;
						
				viewMode					=	EComponentGuiViewMode.Classic;
			
				hideIcon					= string.Empty;
				hideIconValue				= string.Empty;
				disableIcon					= string.Empty;
				disableIconValue			= string.Empty;
				readOnly					= false;
				disableCircle				= false;
				
				isDisable					= false;
				isHide						= false;
				isTimed						= false;
			}
			
			/// <summary>
			/// Used by ListView filtering; node types without an override never match a filter.
			/// </summary>
			public virtual bool					HasValueEqualTo(string strCompare)
			{
				return false;
			}
			
			/// <summary>
			/// Subclasses call this first, so rules are re-evaluated and the hide/disable callback
			/// fires before the new value is stored.
			/// </summary>
			public virtual void					SetValue(IFrame frame)
			{
				compute_gui_behaviour(this);
			}
			
			/// <summary>
			/// Handles only timer_get and timer_set and returns true for them; for any other
			/// command it returns false, so subclasses can fall through to their own handling. A
			/// reply applies enable (any value above 0 means enabled) and events to the named
			/// timer. isTimed is recomputed as "any timer has events", the timer's waiting flag is
			/// cleared and the timer callback gets Eve.
			/// </summary>
			public virtual bool					SetValue(IEdenLogicParser sender,IEdenLogicFrame source,string senderCommand,uint parameterID,int mid, string strCommandType,Dictionary<string,object> jsonArgs)
			{
				bool bIsTimerCommand = true;
				if(strCommandType == "timer_get" || strCommandType == "timer_set")
				{
				    if(m_timers == null)
				    {
					    uint tid        = 0;
					    if(uint.TryParse(reference,out tid))
					    {
						    m_timers                                = new SceneWeekTimerCollection(this.scene.timers);
                            m_timers.SetParameterID(tid);
                            uint[] ids  = m_timers.GetAllTimersWeekIDs();
                            for(int i=0; i<ids.Length; i++)
                            {
                                m_watingTimerResponse.Add(ids[i],false);
                            }
                        }
				    }
				    SceneWeekTimer timer        = m_timers.GetTimerWeekByID(parameterID);
					if(timer != null && jsonArgs.ContainsKey("enable"))
					{
	      				int tempWeektimerActive	= 0;
	      				if(int.TryParse(jsonArgs["enable"].ToString(), out tempWeektimerActive))
	      				{
	      				    timer.enable	        = (tempWeektimerActive > 0) ? true : false;
	      				}
					    if (jsonArgs.ContainsKey("events"))
					    {
						    timer.BuildEventsFromJson(jsonArgs["events"] as List<object>);
					    }
					}
					
					isTimed		= false;
					for(int i=0; i<m_timers.timerWeekCount; i++)
				    {
				        if(m_timers.GetTimerWeekByIndex(i).EventsCount > 0)
				        {
				            isTimed	= true;
				            break;
				        }
				    }
                    
            	    if(timer != null)
				    {
				        if(m_watingTimerResponse.ContainsKey(timer.tid))
				        {
				            m_watingTimerResponse[timer.tid]    = false;
				        }
                        if(m_onTimerChangeCallback != null)
                        {
                            m_onTimerChangeCallback(this,timer,EChanger.Eve);
                        }
                    }
				}
				else
				{
					
					bIsTimerCommand		= false;
				}
				
				return bIsTimerCommand;
			}
			
			/// <summary>
			/// Marks the timer as awaiting a reply and notifies with Model; the matching reply
			/// clears the flag in SetValue.
			/// </summary>
			public void							SetTimer(SceneWeekTimer timer)
			{
                if (m_watingTimerResponse.ContainsKey(timer.tid))
                {
                    m_watingTimerResponse[timer.tid] = true;
                }

                if (m_onTimerChangeCallback != null)
                {
                    m_onTimerChangeCallback(this, timer,EChanger.Model);
                }
			}
		}
		
		
		
		/**
		 * This class is the first node of any catalog file
		 */
		public class Scene: Base
		{		
			/// <summary>
			/// Root node of a parsed project: scene-wide settings plus the registries (components,
			/// componentsTags, logicComponents, images, week timers) that the parsers fill and
			/// lookups use.
			/// </summary>
			public string						locale					= "en-US";
			public string						description				= string.Empty;


			
			public Dictionary<string,SourceImage>images					= new Dictionary<string, SourceImage>();
			public SizePx						canvas					= new SizePx();
			
			public bool							isGuiMapStyle			= false;
			public bool							isArabic				= false;
			public int							mainBarFontSize			= 18;

            public PositionPx                   defaultLocaltion        = new PositionPx();
			public ColorByte					barsColors				= new ColorByte();
			
			public Shell						shell;
			public LogicDataTunnel				logicDataTunnel;
			public Dictionary<string,Base>		weekTimers				= new Dictionary<string, Base>();
			public Dictionary<string,List<Base>>weekTimersCalendars		= new Dictionary<string, List<Base>>();
			public SceneWeekTimerCollection		timers					= new SceneWeekTimerCollection();
			public List<ColorPreset>			colorPresets			= new List<ColorPreset>();
						
			public Scene() : base(null)
			{
				/*
				 * Scene params
				 */
				m_scene					= this;
			    
			    // Created once per Scene; Init re-initializes them instead of replacing them.
			    shell		            = new SceneGraph.Shell(this);
			    logicDataTunnel		    = new SceneGraph.LogicDataTunnel(this);
				
				/**
				 * Gui related
				 */
				mainBarWidth			= 	tabBarHeight	= 0;
				mainBarFontSize			= 18;
				isMainBarFlipped		=	isTabBarFlipped	= isBlurred	= false;

				logoutIcon				= new MainBar(this);
				
				/*
				 * Background vars
				 */
				sceneBackgroundImage	= null;
				sceneBackgroundImageLetterBox	= false;
				sceneBackgroundColor.Init();
				
				/*
				 * This folders stores the components parse from json node Components
				 * (not the gui)
				 */
				componentsFolder		= new Base(this);
				componentsFolder.name	= "My components";
				
				systemBroadcastMessage	= new BroadcastMessage(this);
			}
			
			public override EType eType
			{
				get
				{
					return EType.Scene;
				}
			}
			
			/**
			 * Return the component name corresponding to source name.
			 */
			public string GetNameByDictionary(string source)
			{
				// Returns the name passed in, unchanged.
				return source;
			}
			
	      	/// <summary>
	      	/// Returns the first node in the reference's list whose own reference matches exactly.
	      	/// This skips nodes registered under another reference, such as a Seeker listed under
	      	/// its scenario references. It returns null when nothing matches.
	      	/// </summary>
	      	public Base	GetComponentByReference(string reference)
			{
				Base	result	= null;
				if(components.ContainsKey(reference))
				{
					List<Base>	temp = components[reference];
					for(int i=0; i<temp.Count; i++)
					{
						if(temp[i].reference == reference)
						{
							result	= temp[i];
							break;
						}
					}
				}
				

				return result;
			}
			
			#region Member component and properties
			
			/// <summary>
			/// Records local value changes while recording is active; RemoteScenario starts and
			/// stops it.
			/// </summary>
			public ISceneRecorder			sceneRecorder
			{
				get
				{
					return m_sceneRecorder;
				}
			}

			public int							mainBarWidth;
			public int							tabBarHeight;
			public bool							isMainBarFlipped;
			public bool							isTabBarFlipped;
			public bool							isBlurred;
			public MainBar						logoutIcon;
			public BroadcastMessage				systemBroadcastMessage;
			private SceneRecorder				m_sceneRecorder			= new SceneRecorder();

			public Dictionary<string,List<Base>>componentsTags		= new Dictionary<string, List<Base>>();
			public Dictionary<string,List<Base>>logicComponents		= new Dictionary<string, List<Base>>();
			public Dictionary<string,List<Base>>components			= new Dictionary<string, List<Base>>();
			public ColorByte					sceneBackgroundColor	= new ColorByte();
			public Base							componentsFolder;
			public bool							sceneBackgroundImageLetterBox;
			public SourceImage					sceneBackgroundImage;
			#endregion Member component and properties
			
			#region Methods
			public override string ToString()
			{
				return string.Format("[Scene] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			/// <summary>
			/// Resets settings and empties every registry. It does not call base.Init, so Base
			/// fields such as name keep their values; init_members always starts from a new Scene.
			/// </summary>
			public override void				Init()
			{	
				/** 
				 * Scene
				 */
				 			
				isGuiMapStyle			=	isArabic		= false;
				locale					=	"en-US";
	            shell.Init();
	            logicDataTunnel.Init();
				description				=	string.Empty;
				canvas.Init();
				defaultLocaltion.Init();
				
				sceneBackgroundImage	=	null;
				sceneBackgroundImageLetterBox = false;
				sceneBackgroundColor.Init();
		
				mainBarWidth			= 	tabBarHeight	= 0;
				mainBarFontSize			= 18;
				isMainBarFlipped		=  isTabBarFlipped	= isBlurred	= false;
				
				barsColors.Init();

				logoutIcon.Init();
				systemBroadcastMessage.Init();
	
				images.Clear();
				weekTimers.Clear();
				weekTimersCalendars.Clear();
		        timers.DeleteAllTimersWeek();
		        components.Clear();
		        componentsTags.Clear();
		        logicComponents.Clear();
		        colorPresets.Clear();
		        
		        
				m_sceneRecorder.Clear();

		        componentsFolder.RemoveAllChildren();
			}			
			
			/// <summary>
			/// Returns the union of the nodes under each tag, in the order they are found, without
			/// duplicates. Tags are stored lowercase, so callers must pass lowercase tags:
			/// ["light","floor1"] with node A under both gives [A].
			/// </summary>
			public	List<Base> GetNodesByTags(List<string>	aTags)
			{
				List<Base> result = new List<Base>();
				for(int i=0; i<aTags.Count; i++)
				{
					if(componentsTags.ContainsKey(aTags[i]))
					{
						List<Base> tmp = componentsTags[aTags[i]];
						for(int j=0; j<tmp.Count; j++)
						{
							if(!result.Contains(tmp[j]))
							{
								result.Add(tmp[j]);
							}
						}
					}
				}
				return result;
			}
			#endregion Methods
		}

		
		/**
		 * This class is a group of components
		 */
		public class Group: Base
		{	
			/// <summary>
			/// Container node with no value of its own; it only adds its type tag.
			/// </summary>
			public Group(Scene scene) : base(scene)
			{
			}
			
			public override EType eType
			{
				get
				{
					return EType.Group;
				}
			}
			
			public override string ToString()
			{
				return string.Format("[Group] type={0},reference={1},name={2},gfxStyle{3}", eType, reference,name,eGfxStyle);
			}
			
			public override void	Init()
			{
				base.Init();
			}
		}
		
		/**
		 * This class is the first node of any Scene with 
		 * From Eden documentation : The minimum number of children is 1 (logout) and the maximum is four.
		 * The Sub-menu or Menu Bar displays different users and their respective buttons and a logout button
		 * that is used to log out from the Floor Plan page and go back to the Login Page.
		 * Each button on the Sub-Menu/Menu Bar allows users to display a different user’s interface
		 * (usually to control a different part of the House).
		 */
		public class MainBar: Base
		{
			/// <summary>
			/// Top-level menu entry; it has no value of its own.
			/// </summary>
			public MainBar(Scene scene) : base(scene)
			{
			}
			
			public override EType eType
			{
				get
				{
					return EType.MainBar;
				}
			}
			
			public override string ToString()
			{
				return string.Format("[MainBar] type={0},reference={1},name={2},gfxStyle{3}", eType, reference,name,eGfxStyle);
			}
			
			public override void	Init()
			{
				base.Init();
			}
		}
		
		/// <summary>
		/// Tab page. The three flags default to true and keep that value when the map JSON lacks
		/// them. background may be replaced by a shared registered SourceImage.
		/// </summary>
		public class TabBar: Base
		{
			public bool							isBackgroundVisible		= true;
			public bool							isTransparent			= true;
			public bool							isGesturable			= true;
			public ColorByte					color					= new ColorByte();
			public SourceImage					background				= new SourceImage();
			
			public TabBar(Scene scene) : base(scene)
			{
			}
			
			public override EType eType
			{
				get
				{
					return EType.TabBar;
				}
			}
			
			public override string ToString()
			{
				return string.Format("[TabBab] type={0},reference={1},name={2},gfxStyle{3}", eType, reference,name,eGfxStyle);
			}
			
			public override void	Init()
			{
				base.Init();
				
				isBackgroundVisible	= isTransparent	= isGesturable	= true;
				color.Init();
				background.Init();
			}
		}
		
		/**
	     * an unknown component describes a component of unsupported type
	     */
	    public class Unknown: Base
	    {
	    	/**
			 * Class constructor
			 */
			public Unknown(Scene scene) : base(scene)
			{
			}
			
			public override EType eType
			{
				get
				{
					return EType.Unknown;
				}
			}
			
			public override string ToString()
			{
				return string.Format("[Unknown] type={0},reference={1},name={2}", eType, reference,name);
			}
		}
		
	    
	    /**
	     * a label component defines an label
	     */
	    public class Label: Base
	    {
	  		/// <summary>
	  		/// Number formats copied from the info component's textFormat when its gateway is
	  		/// "eve-gui".
	  		/// </summary>
	  		private List<TextFormat> _textFormat = new List<TextFormat>();

			public Label(Scene scene) : base(scene)
			{
			}
			
			public override EType eType
			{
				get
				{
					return EType.Label;
				}
			}
			
			public override void	Init()
			{
				base.Init();
			}
			
			public override string ToString()
			{
				return string.Format("[Label] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			/// <summary>
			/// Returns the first icon's own ColorByte instance when that icon has colors enabled,
			/// so changing the result changes the icon. Otherwise it returns new opaque white.
			/// </summary>
			public ColorByte		GetColor()
			{
				ColorByte result = new ColorByte();
			      	 		      
			    result.r = result.g = result.b = result.a = 255;
				if(icons.Count > 0 && icons[0].enableColors)
				{
					result	= icons[0].color;
				}
				
				return result;
			}
			public List<TextFormat> TextFormat
			{
				get {
					return _textFormat;
				}
				set {
					_textFormat = value;
				}
			}
	    }
	    
	    /**
	     * a image component defines an image
	     */
	    public class Image: Base
	    {
            /// <summary>
            /// May be replaced during parsing by the registered SourceImage with the same id.
            /// </summary>
            public SourceImage              image               = new SourceImage();

			public Image(Scene scene) : base(scene)
			{
			}
			
			public override EType eType
			{
				get
				{
					return EType.Image;
				}
			}
			
			public override string ToString()
			{
				return string.Format("[Image] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public override void	Init()
			{
				base.Init();
				image.Init();
			}
			
			public ColorByte		GetColor()
			{
				ColorByte result = new ColorByte();
			      	 		      
			    result.r = result.g = result.b = result.a = 255;
				if(icons.Count > 0 && icons[0].enableColors)
				{
					result	= icons[0].color;
				}
				
				return result;
			}
	    }
	    
	    public class Browser : Base
	    {
			/// <summary>
			/// Taken from url/browser-url when parsed.
			/// </summary>
			public string						    url						= string.Empty;
			public override void				    Init()
			{
				base.Init();
				url						            = string.Empty;
			}
			
			public Browser(Scene scene) : base(scene)
			{
			}
			
			public override EType eType
			{
				get
				{
					return EType.Browser;
				}
			}
			
			public override string ToString()
			{
				return string.Format("[Browser] type={0},reference={1},name={2}", eType, reference,name);
			}
						
	    }
	    
	    /**
	     * a broadcast message component carries a prioritized message
	     */
	    public class BroadcastMessage: Base
	    {
			/// <summary>
			/// Priority and text taken from the most recent XML message frame.
			/// </summary>
			private EPriorityLevel		    	    m_ePriority						= EPriorityLevel.Level_Info;
			private string					        m_message						= string.Empty;
			
			public EPriorityLevel			        ePriority
			{
				get
				{
					return m_ePriority;
				}
			}
			
			public string						    message
			{
				get
				{
					return m_message;
				}
			}

			public BroadcastMessage(Scene scene) : base(scene)
			{
			}
			
			public override EType                   eType
			{
				get
				{
					return EType.BroadcastMessage;
				}
			}
						
			public override void			        Init()
			{
				base.Init();
				
				m_ePriority						    = EPriorityLevel.Level_Info;
				m_message						    = string.Empty;
			}
			
			public override string			        ToString()
			{
				return string.Format("[BroadcastMessage] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			/// <summary>
			/// Does not call base.SetValue, so rules are not re-evaluated. XmlResolver = null stops
			/// the document from fetching external resources. The first node must carry an integer
			/// level attribute, cast to EPriorityLevel, and its first child's text becomes the
			/// message. A parse failure is logged and the callback does not fire.
			/// </summary>
			public override void 			SetValue(IFrame frame)
			{
				// w8 frame.scope or frame.type check
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.CharString)
				{
					XmlDocument nxlXml = new XmlDocument();
					nxlXml.XmlResolver = null;
				  	
  		            try
  		            {
  		                nxlXml.LoadXml(frame.GetAsString());
  		                XmlNode messageNode = nxlXml.FirstChild;
  		                if(messageNode != null)
  		                {
  		                    m_ePriority		= (EPriorityLevel)(int.Parse(messageNode.Attributes["level"].Value));
  		                    m_message		= messageNode.FirstChild.Value;
  		            
  		                    if(m_onValueChangeCallback != null)
  		                    {
  		            	        m_onValueChangeCallback(this,EChanger.Eve);
  		                    }
  		                }
  		            }
		            catch(Exception e)
		            {
		                Console.WriteLine(e);
		            }
  		            nxlXml = null;
				}
			}
			
	    }
		
	    /**
	     * a switch component describes an on/off device
	     */
	    public class Switch: Base
	    {	
			/// <summary>
			/// Holds the last byte received or set.
			/// </summary>
			private byte							m_value					= 0;
			public bool							    reversed				= false;
			public ESwitchMode					    switchMode				= ESwitchMode.Normal;

			public Switch(Scene scene) : base(scene)
			{
			}

			public override EType eType
			{
				get
				{
					return EType.Switch;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				
				reversed				= false;
				m_value					= 0;
			}
			
			public override string ToString()
			{
				return string.Format("[Switch] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			/// <summary>
			/// Value 0 matches "0", "false" or "off" and value 1 matches "1", "true" or "on", in
			/// any case; any other value matches nothing.
			/// </summary>
			public override bool HasValueEqualTo(string strCompare)
			{
				switch(this.value)
				{
					case 0:
						return (strCompare.ToLower() == "0" || strCompare.ToLower() == "false" || strCompare.ToLower() == "off");
					case 1:
						return (strCompare.ToLower() == "1" || strCompare.ToLower() == "true" || strCompare.ToLower() == "on");
					default:
					return false;
				}
			}
			
			public byte								value
			{
				get
				{
					return m_value;
				}
			}
			
			/// <summary>
			/// Only UChar frames change the value and fire the callback, but any Physical or
			/// Response frame clears the waiting flag.
			/// </summary>
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				// w8 frame.scope or frame.type check
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.UChar)
				{
					m_value					= frame.GetAsUChar();
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
			
			/// <summary>
			/// Setting the current value does nothing. A new value marks the switch as waiting,
			/// notifies with Model and, while recording, records the reference with the value's
			/// text.
			/// </summary>
			public void						SetValue(byte value)
			{
				if(this.m_value != value)
				{
					this.m_value		= value;
					m_isWaitingResponse	= true;
					
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Model);
					}
					
					// Record
					if(scene.sceneRecorder != null && scene.sceneRecorder.isRecording)
					{
						scene.sceneRecorder.Add(this.reference, this.m_value.ToString());
					}
				}
			}
	    }
	    
	    
	    /**
	     * a pulse component sends a momentary command
	     */
	    public class Pulse: Base
	    {	
			/// <summary>
			/// Same value handling as Switch, but without a switch mode.
			/// </summary>
			private byte							m_value					= 0;
			public bool							    reversed				= false;

			public Pulse(Scene scene) : base(scene)
			{
			}

			public override EType eType
			{
				get
				{
					return EType.Pulse;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				
				reversed				= false;
				m_value					= 0;
			}
			
			public override string ToString()
			{
				return string.Format("[Pulse] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			
			public override bool HasValueEqualTo(string strCompare)
			{
				switch(this.value)
				{
					case 0:
						return (strCompare.ToLower() == "0" || strCompare.ToLower() == "false" || strCompare.ToLower() == "off");
					case 1:
						return (strCompare.ToLower() == "1" || strCompare.ToLower() == "true" || strCompare.ToLower() == "on");
					default:
					return false;
				}
			}
			
			public byte								value
			{
				get
				{
					return m_value;
				}
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				// w8 frame.scope or frame.type check
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.UChar)
				{
					m_value					= frame.GetAsUChar();
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
			
			public void						SetValue(byte value)
			{
				if(this.m_value != value)
				{
					this.m_value		= value;
					m_isWaitingResponse	= true;
					
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Model);
					}
					
					// Record
					if(scene.sceneRecorder != null && scene.sceneRecorder.isRecording)
					{
						scene.sceneRecorder.Add(this.reference, this.m_value.ToString());
					}
				}
			}
	    }
	    
	    /**
	     * a lock component defines a password protected switch
	     */
	    public class Lock: Base
	    {
			/// <summary>
			/// Switch-like value with a password kept as given in the JSON.
			/// </summary>
			private byte							m_value					= 0;
			public bool							    reversed				= false;
			public string						    password				= string.Empty;
			
			public Lock(Scene scene) : base(scene)
			{
			}

			public override EType eType
			{
				get
				{
					return EType.Lock;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				
				reversed				= false;
				m_value					= 0;
				
				password				= string.Empty;
			}
			
			public override string ToString()
			{
				return string.Format("[Lock] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			
			public override bool HasValueEqualTo(string strCompare)
			{
				switch(this.value)
				{
					case 0:
						return (strCompare.ToLower() == "0" || strCompare.ToLower() == "false" || strCompare.ToLower() == "off");
					case 1:
						return (strCompare.ToLower() == "1" || strCompare.ToLower() == "true" || strCompare.ToLower() == "on");
					default:
					return false;
				}
			}
			
			public byte								value
			{
				get
				{
					return m_value;
				}
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				// w8 frame.scope or frame.type check
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.UChar)
				{
					m_value					= frame.GetAsUChar();
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
			
			public void						SetValue(byte value)
			{
				if(this.m_value != value)
				{
					this.m_value		= value;
					m_isWaitingResponse	= true;
					
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Model);
					}
					
					// Record
					if(scene.sceneRecorder != null && scene.sceneRecorder.isRecording)
					{
						scene.sceneRecorder.Add(this.reference, this.m_value.ToString());
					}
				}
			}
	    }
	    
	    /**
	     * a shutter component defines a roller shutter
	     */
	    public class Shutter: Base
	    {
			/// <summary>
			/// Holds the last shutter command; Init sets it to 0, which is not a named member.
			/// </summary>
			private EShutterValue			    	m_value					= EShutterValue.Stop;
			
			public EShutterValue			    	value
			{
				get
				{
					return m_value;
				}
			}
			
			public Shutter(Scene scene) : base(scene)
			{
			}

			public override EType eType
			{
				get
				{
					return EType.Shutter;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				
				m_value					= 0;
			}
			
			public override string ToString()
			{
				return string.Format("[Shutter] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				// w8 frame.scope or frame.type check
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.UChar)
				{
					// The received byte is cast without a range check.
					m_value					= (EShutterValue)frame.GetAsUChar();
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
			
			public void						SetValue(EShutterValue value)
			{
				if(this.m_value != value)
				{
					this.m_value				= value;
					m_isWaitingResponse	= true;
					
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Model);
					}
					
					// Record
					if(scene.sceneRecorder != null && scene.sceneRecorder.isRecording)
					{
						// Records the enum's integer, so Close is recorded as "1".
						scene.sceneRecorder.Add(this.reference, ((int)this.m_value).ToString());
					}
				}
			}
	    }
	    
	    /**
	     * a combo component defines a list of selectable values
	     */
	    public class Combo: Base
	    {
			/// <summary>
			/// Value is the selected index; descriptions holds the option texts.
			/// </summary>
			public bool							    onlyView				= false;
			private byte						    m_value					= 0;
			public List<string>					    descriptions			= new List<string>();
			
			public Combo(Scene scene) : base(scene)
			{
			}

			public override EType eType
			{
				get
				{
					return EType.Combo;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				
				m_value					= 0;
			}
			
			public override string ToString()
			{
				return string.Format("[Combo] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public byte								value
			{
				get
				{
					return m_value;
				}
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.UChar)
				{
					m_value					= frame.GetAsUChar();
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
			
			public void						SetValue(byte value)
			{
				if(this.m_value != value)
				{
					this.m_value		= value;
					m_isWaitingResponse	= true;
					
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Model);
					}
					
					// Record
					if(scene.sceneRecorder != null && scene.sceneRecorder.isRecording)
					{
						scene.sceneRecorder.Add(this.reference, this.m_value.ToString());
					}
				}
			}
	    }
	    
	    /**
	     * an info component shows a text value
	     */
	    public class Info: Base
	    {
	  		/// <summary>
	  		/// Text value from CharString frames. TextFormat holds the number formats copied from
	  		/// the JSON.
	  		/// </summary>
	  		private List<TextFormat>			    _textFormat				= new List<TextFormat>();
			private string						    m_value					= string.Empty;
			
			public Info(Scene scene) : base(scene)
			{
			}

			public override EType eType
			{
				get
				{
					return EType.Info;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				
				m_value					= string.Empty;
			}
			
			public override string ToString()
			{
				return string.Format("[Info] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			/// <summary>
			/// Compares the whole text, ignoring case.
			/// </summary>
			public override bool HasValueEqualTo(string strCompare)
			{
				return (m_value.ToLower() == strCompare.ToLower());
			}
			
			public string							value
			{
				get
				{
					return m_value;
				}
			}
			
			public ColorByte		GetColor()
			{
				ColorByte result = new ColorByte();
			      	 		      
			    result.r = result.g = result.b = result.a = 255;
				if(icons.Count > 0 && icons[0].enableColors)
				{
					result	= icons[0].color;
				}
				
				return result;
			}
			
			public List<TextFormat> TextFormat
			{
				get {
					return _textFormat;
				}
				set {
					_textFormat = value;
				}
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.CharString)
				{
					m_value					= frame.GetAsString();
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
			
			/// <summary>
			/// Unlike the byte-valued setters, this one does not record to the scene recorder.
			/// </summary>
			public void						SetValue(string value)
			{
				if(this.m_value != value)
				{
					this.m_value			= value;
					m_isWaitingResponse		= true;
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Model);
					}
				}
			}
	    }
	    
	    /**
	     * an info color component shows one of two colors
	     */
	    public class InfoColor: Base
	    {
			/// <summary>
			/// Byte state from UChar frames, with two configured colors.
			/// </summary>
			private byte						    m_value					= 0;
			public ColorByte					    color0					= new ColorByte();
			public ColorByte					    color1					= new ColorByte();
			
			public InfoColor(Scene scene) : base(scene)
			{
			}

			public override EType eType
			{
				get
				{
					return EType.InfoColor;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				
				color0.Init();
				color1.Init();
				m_value					= 0;
			}
			
			public override string ToString()
			{
				return string.Format("[InfoColor] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public override bool HasValueEqualTo(string strCompare)
			{
				switch(this.value)
				{
					case 0:
						return (strCompare.ToLower() == "0" || strCompare.ToLower() == "false" || strCompare.ToLower() == "off");
					case 1:
						return (strCompare.ToLower() == "1" || strCompare.ToLower() == "true" || strCompare.ToLower() == "on");
					default:
					return false;
				}
			}
			
			public byte								value
			{
				get
				{
					return m_value;
				}
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.UChar)
				{
					m_value					= frame.GetAsUChar();
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
			
			public void						SetValue(byte value)
			{
				if(this.m_value != value)
				{
					this.m_value		= value;
					m_isWaitingResponse	= true;
					
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Model);
					}
				}
			}
	    }
	    
	    /**
	     * an info text component shows one of two colored texts
	     */
	    public class InfoText: Base
	    {
			/// <summary>
			/// Byte state from UChar frames, with two configured colors and two texts.
			/// </summary>
			private byte						    m_value					= 0;
			public ColorByte					    color0					= new ColorByte();
			public ColorByte					    color1					= new ColorByte();
			public string						    text0					= string.Empty;
			public string						    text1					= string.Empty;
			
			public InfoText(Scene scene) : base(scene)
			{
			}

			public override EType eType
			{
				get
				{
					return EType.InfoText;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				
				color0.Init();
				color1.Init();
				text0					= string.Empty;
				text1					= string.Empty;
				m_value					= 0;
			}
			
			public override string ToString()
			{
				return string.Format("[InfoText] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public override bool HasValueEqualTo(string strCompare)
			{
				switch(this.value)
				{
					case 0:
						return (strCompare.ToLower() == "0" || strCompare.ToLower() == "false" || strCompare.ToLower() == "off");
					case 1:
						return (strCompare.ToLower() == "1" || strCompare.ToLower() == "true" || strCompare.ToLower() == "on");
					default:
					return false;
				}
			}
			
			public byte								value
			{
				get
				{
					return m_value;
				}
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.UChar)
				{
					m_value					= frame.GetAsUChar();
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
			
			public void						SetValue(byte value)
			{
				if(this.m_value != value)
				{
					this.m_value		= value;
					m_isWaitingResponse	= true;
					
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Model);
					}
				}
			}
	    }
	    
	    /**
	     * a slider component defines a ranged value
	     */
	    public class Slider: Base
	    {
			/// <summary>
			/// Float value from Float frames; min, max, step, digits and suffix come from the JSON,
			/// and ranges holds flattened start/end pairs.
			/// </summary>
			public bool						    	noLabel					= false;
			public float						    min						= 0;
			public float						    max						= 0;
			public float						    step					= 0;
			
			public int							    digits					= 0;
			private float						    m_value					= 0;
			public string						    suffix					= string.Empty;

			public List<float>					    ranges					= new List<float>();
			
			public Slider(Scene scene) : base(scene)
			{
			}
			
			public override EType eType
			{
				get
				{
					return EType.Slider;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				
				noLabel					= false;
				min						= max	= step	= 0;
				digits					= 0;
				suffix					= string.Empty;
				m_value					= 0;
				ranges.Clear();
			}
			
			public override string ToString()
			{
				return string.Format("[Slider] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public float							value
			{
				get
				{
					return m_value;
				}
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				// w8 frame.scope or frame.type check
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.Float)
				{
					m_value					= frame.GetAsFloat();
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
			
			public void						SetValue(float value)
			{
				if(this.m_value != value)
				{
					this.m_value		= value;
					m_isWaitingResponse	= true;

					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Model);
					}
					
					// Record
					if(scene.sceneRecorder != null &&  scene.sceneRecorder.isRecording)
					{
						// float.ToString uses the current culture, so the recorded text may use a
						// comma as decimal separator.
						scene.sceneRecorder.Add(this.reference, this.m_value.ToString());
					}
				}
			}
	    }
	    
	    /**
	     * Tuner component
	     */
	    public class Tuner: Base
	    {
			/// <summary>
			/// Same value handling as Slider, without ranges.
			/// </summary>
			public bool						    	noLabel					= false;
			public float						    min						= 0;
			public float						    max						= 0;
			public float						    step					= 0;
			public int							    digits					= 1;
			
			private float						    m_value					= 0;
			public string						    suffix					= string.Empty;
			
			public Tuner(Scene scene) : base(scene)
			{
			}
			
			public override EType eType
			{
				get
				{
					return EType.Tuner;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				
				noLabel					= false;
				min						= max	= step	= 0;
				digits					= 0;
				suffix					= string.Empty;
				m_value					= 0;
			}
			
			public override string ToString()
			{
				return string.Format("[Tuner] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public float							value
			{
				get
				{
					return m_value;
				}
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				// w8 frame.scope or frame.type check
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.Float)
				{
					m_value					= frame.GetAsFloat();
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
			
			public void						SetValue(float value)
			{
				if(this.m_value != value)
				{
					this.m_value				= value;
					m_isWaitingResponse		= true;
					
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Model);
					}
					
					// Record
					if(scene.sceneRecorder != null &&  scene.sceneRecorder.isRecording)
					{
						scene.sceneRecorder.Add(this.reference, this.m_value.ToString());
					}
				}
			}
	    }
	    
	    /**
	     * component defines a thermostat
	     */
	    public class Thermostat: Base
	    {
			/// <summary>
			/// Float set-point from Float frames; Parse gives min, max and step defaults of 5, 40
			/// and 0.5 before the JSON overrides them.
			/// </summary>
			public float						    min						= 0;
			public float						    max						= 0;
			public float						    step					= 0;

			private float						    m_value					= 0;
			
			public Thermostat(Scene scene) : base(scene)
			{
			}
			
			public override EType eType
			{
				get
				{
					return EType.Thermostat;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				
				min						= max	= step	= 0;

				m_value					= 0;
			}
			
			public override string ToString()
			{
				return string.Format("[Thermostat] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public float							value
			{
				get
				{
					return m_value;
				}
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				// w8 frame.scope or frame.type check
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.Float)
				{
					m_value					= frame.GetAsFloat();
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
			
			public void						SetValue(float value)
			{
				if(this.m_value != value)
				{
					this.m_value					= value;
					m_isWaitingResponse	= true;

					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Model);
					}
					
					// Record
					if(scene.sceneRecorder != null && scene.sceneRecorder.isRecording)
					{
						scene.sceneRecorder.Add(this.reference, this.m_value.ToString());
					}
				}
			}
	    }
	    
	    /**
	     * component defines a thermostat
	     */
	    public class TimedThermostat: Base
	    {
			/// <summary>
			/// m_temperatures holds 7 × 24 = 168 hourly values, indexed by day × 24 + hour.
			/// </summary>
			public float						    min						= 0;
			public float						    max						= 0;
			public float						    step					= 0;
			
			
			private byte						    m_mode					= 0;
			private float[]						    m_temperatures	        = new float[7 * 24];
			
			public TimedThermostat(Scene scene) : base(scene)
			{
			}
			
			public override EType eType
			{
				get
				{
					return EType.TimedThermostat;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				
				min								= max	= step	= 0;

				m_mode							= 0;
				m_temperatures					= new float[7 * 24];
				
			}
			
			public override string ToString()
			{
				return string.Format("[TimedThermostat] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public byte								mode
			{
				get
				{
					return m_mode;
				}
			}
			
			public float[]							temperatures
			{
				get
				{
					return m_temperatures;
				}
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				// w8 frame.scope or frame.type check
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				// A UChar frame sets only the mode. A BinaryData frame starts with one mode byte,
				// followed by raw float bytes copied into the array.
				switch(frame.typeValue)
				{
					case EValue.UChar:
					{
						m_mode					= frame.GetAsUChar();
						if(m_onValueChangeCallback != null)
						{
							m_onValueChangeCallback(this,EChanger.Eve);
						}
					}
					break; // case UChar
					
					case EValue.BinaryData:
					{
						m_mode					= frame.bufferPtr[frame.dataPtrIndex];
						// Buffer.BlockCopy counts bytes and keeps the sender's byte layout.
						// dataSize - 1 bytes are copied, so a full week is 672 bytes, and a larger
						// payload throws.
						System.Buffer.BlockCopy(frame.bufferPtr, (int)frame.dataPtrIndex + 1, m_temperatures, 0, (int)frame.dataSize - 1);
						if(m_onValueChangeCallback != null)
						{
							m_onValueChangeCallback(this,EChanger.Eve);
						}
					}
					break; // case BinaryData					
					
				}
			}
			
			public void						SetValue(byte mode)
			{
				if(this.m_mode != mode)
				{
					this.m_mode					= mode;
					m_isWaitingResponse	= true;
					
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Model);
					}
					
					// Record
					if(scene.sceneRecorder != null && scene.sceneRecorder.isRecording)
					{
						scene.sceneRecorder.Add(this.reference, this.m_mode.ToString());
					}
				}
			}
			
			/// <summary>
			/// Expects at least 168 values. The array is copied only when some element differs; a
			/// difference marks the node as waiting and notifies with Model.
			/// </summary>
			public void						SetValue(float[] temperatures)
			{
				bool bIsEqual = true;
				for(int i=0; i<this.m_temperatures.Length; i++)
				{
					if(this.m_temperatures[i] != temperatures[i])
					{
						bIsEqual = false;
						break;
					}
				}
				if(!bIsEqual)
				{
					for(int i=0; i<this.m_temperatures.Length; i++)
					{
						this.m_temperatures[i]	= temperatures[i];
					}
					
					m_isWaitingResponse	= true;
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Model);
					}
				}
			}
			
			public void						SetValue(int iDay, int iHour, float value)
			{
				// Day 2, hour 5 gives index 24 × 2 + 5 = 53.
				int index = 24 * iDay + iHour;
				if(this.m_temperatures[index] != value)
				{
					this.m_temperatures[index]	= value;
					m_isWaitingResponse	= true;
					
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Model);
					}
				}
			}
	    }	    
	    
	    
	    
	    /**
	     *
	     */
	    public class Scenario: Base
	    {	
			/// <summary>
			/// isHardware is computed from gateway and ghost during parsing.
			/// </summary>
			private byte						    m_value					= 0;			
			public bool						        isHardware 				= false;
			
			public Scenario(Scene scene) : base(scene)
			{
			}

			public override EType eType
			{
				get
				{
					return EType.Scenario;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				
				isHardware 			= false;
				m_value				= 0;
			}
			
			public override string ToString()
			{
				return string.Format("[Scenario] type={0},reference={1},name={2},gfxStyle{3}", eType, reference,name,eGfxStyle);
			}
			
			public byte								value
			{
				get
				{
					return m_value;
				}
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				// w8 frame.scope or frame.type check
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.UChar)
				{
					m_value					= frame.GetAsUChar();
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
			
			public void						SetValue(byte mode)
			{
				if(this.m_value != mode)
				{
					this.m_value			= mode;
					m_isWaitingResponse		= true;
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Model);
					}
					
					// Record
					if(scene.sceneRecorder != null && scene.sceneRecorder.isRecording)
					{
						scene.sceneRecorder.Add(this.reference, this.m_value.ToString());
					}
				}
			}
	    }	    

	    /**
	     *
	     */
	    public class RGBLight: Base
	    {	
			/// <summary>
			/// virtualPower is the optional companion Switch created when gui/switch is numeric.
			/// </summary>
			public Switch						virtualPower			= null;
			private uint						m_value					= 0;			
			
			public RGBLight(Scene scene) : base(scene)
			{
			}

			public override EType eType
			{
				get
				{
					return EType.RGBLight;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				
				virtualPower			= null;
				m_value				= 0;
			}
			
			public override string ToString()
			{
				return string.Format("[RGBLight] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public uint								value
			{
				get
				{
					return m_value;
				}
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				// w8 frame.scope or frame.type check
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.UInt)
				{
					m_value					= frame.GetAsUInt();
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
			
			public void						SetValue(uint value)
			{
				if(this.m_value != value)
				{
					this.m_value			= value;
					m_isWaitingResponse		= true;
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Model);
					}
					
					// Record
					if(scene.sceneRecorder != null && scene.sceneRecorder.isRecording)
					{
						scene.sceneRecorder.Add(this.reference, this.m_value.ToString());
					}
				}
			}
	    }	 
	    
	       
	    /**
	     *
	     */
	    public class ColorPreset: Base
	    {	
			/// <summary>
			/// uint value, handled the same way as RGBLight.
			/// </summary>
			private uint						    m_value					= 0;			
			
			public ColorPreset(Scene scene) : base(scene)
			{
			}

			public override EType eType
			{
				get
				{
					return EType.ColorPreset;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				
				m_value				= 0;
			}
			
			public override string ToString()
			{
				return string.Format("[ColorPreset] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public uint								value
			{
				get
				{
					return m_value;
				}
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				// w8 frame.scope or frame.type check
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.UInt)
				{
					m_value					= frame.GetAsUInt();
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
			
			public void						SetValue(uint value)
			{
				if(this.m_value != value)
				{
					this.m_value			= value;
					m_isWaitingResponse		= true;
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Model);
					}
					// Record
					if(scene.sceneRecorder != null && scene.sceneRecorder.isRecording)
					{
						scene.sceneRecorder.Add(this.reference, this.m_value.ToString());
					}
				}
			}
	    }    
	    
	    
	    /// <summary>
	    /// m_value keeps the raw text; url and format are taken from it. Init resets only the raw
	    /// text.
	    /// </summary>
	    public class IPCamera: Base
	    {	
			private string						    m_value					= string.Empty;			
			private string						    m_url					= string.Empty;			
			private EIPCameraFormat				    m_format				= EIPCameraFormat.Unknown;
			
			public IPCamera(Scene scene) : base(scene)
			{
			}

			public override EType eType
			{
				get
				{
					return EType.IPCamera;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				
				m_value				= string.Empty;
			}
			
			public override string ToString()
			{
				return string.Format("[IPCamera] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public string							value
			{
				get
				{
					return m_value;
				}
			}
			
			public string							url
			{
				get
				{
					return m_url;
				}
			}
			
			public EIPCameraFormat					format
			{
				get
				{
					return m_format;
				}
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				// w8 frame.scope or frame.type check
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.CharString)
				{
					this.m_value			= frame.GetAsString();
					
					// Wraps the text in a root element so several top-level elements such as <url>
					// and <format> parse as one document.
					string			xmlData	= "<m>" + m_value + "</m>";
					try
					{
						XmlDocument xmlDoc = new XmlDocument();
					   	xmlDoc.LoadXml(xmlData);				    
					   	XmlNodeList nodeList = xmlDoc.DocumentElement.ChildNodes;
					   	foreach(XmlNode node in nodeList)
					   	{
					   		if(node.Name == "url")
					   		{
					   			if(node.FirstChild != null)
					   			{
									this.m_url	= node.FirstChild.Value;
								}
					   		}
					   		else if(node.Name == "format")
					   		{
					   			if(node.FirstChild != null)
					   			{
						   			if(node.FirstChild.Value == "mjpeg")
						   			{
						   				this.m_format	= EIPCameraFormat.Mjpeg;
						   			}
						   			else if(node.FirstChild.Value == "jpeg")
						   			{
						   				this.m_format	= EIPCameraFormat.Jpeg;
						   			}
						   			else
						   			{
						   				this.m_format	= EIPCameraFormat.Unknown;
						   			}
						   		}
					   		}
					   	}
					   	xmlDoc = null;
					}
					catch(Exception e)
					{
						Console.WriteLine(e);
					}
					

					// The callback fires even when the XML could not be parsed.
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
	    }
	    
	    public class Web: Base
	    {	
			/// <summary>
			/// Same parsing as IPCamera, except the format text is kept as is.
			/// </summary>
			private string						    m_value					= string.Empty;			
			private string						    m_url					= string.Empty;			
			private string				            m_format				= string.Empty;
			
			public Web(Scene scene) : base(scene)
			{
			}

			public override EType eType
			{
				get
				{
					return EType.Web;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				
				m_value				= string.Empty;
			}
			
			public override string ToString()
			{
				return string.Format("[Web] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public string							value
			{
				get
				{
					return m_value;
				}
			}
			
			public string							url
			{
				get
				{
					return m_url;
				}
			}
			
			public string					        format
			{
				get
				{
					return m_format;
				}
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				// w8 frame.scope or frame.type check
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.CharString)
				{
					this.m_value			= frame.GetAsString();
					
					string			xmlData	= "<m>" + m_value + "</m>";
					try
					{
						XmlDocument xmlDoc = new XmlDocument();
					   	xmlDoc.LoadXml(xmlData);				    
					   	XmlNodeList nodeList = xmlDoc.DocumentElement.ChildNodes;
					   	foreach(XmlNode node in nodeList)
					   	{
					   		if(node.Name == "url")
					   		{
					   			if(node.FirstChild != null)
					   			{
									this.m_url	= node.FirstChild.Value;
								}
					   		}
					   		else if(node.Name == "format")
					   		{
					   			if(node.FirstChild != null)
					   			{
						   			this.m_format	= node.FirstChild.Value;
						   		}
					   		}
					   	}
					   	xmlDoc = null;
					}
					catch(Exception e)
					{
						Console.WriteLine(e);
					}

					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
	    }
	    
	    /**
	     *
	     */
	    public class Seeker: Base
	    {	
	    	/// <summary>
	    	/// Its value combines the direction (previous or next) with the play or stop state.
	    	/// </summary>
	    	private ESeekerValue					m_value			        = ESeekerValue.Idle;
	    	
	    	public Scenario                  		prev;
			public Scenario							next;
			
			public Seeker(Scene scene) : base(scene)
			{
				// The inner scenarios are created once here; Init re-initializes them, which
				// clears their references, so parsing sets them afterward.
				prev		                        = new Scenario(scene);
				next		                        = new Scenario(scene);
			}

			public override EType eType
			{
				get
				{
					return EType.Seeker;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				prev.Init();
				next.Init();
				m_value		= ESeekerValue.Idle;
			}
			
			public override string ToString()
			{
				return string.Format("[Seeker] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public ESeekerValue						value
			{
				get
				{
					return m_value;
				}
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				// w8 frame.scope or frame.type check
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.UChar)
				{
					byte tempValue			= frame.GetAsUChar();
					// A frame whose parameter id equals the prev reference counts as previous; any
					// other frame counts as next. A byte of 0 means Stop and any other byte means
					// Play.
					if(prev.reference == frame.parameterID.ToString())
					{
						if(tempValue == 0)
						{
						    m_value				= ESeekerValue.PrevStop;
						}
						else
						{
						    m_value				= ESeekerValue.PrevPlay;
						}
					}
					else
					{
						if(tempValue == 0)
						{
						    m_value				= ESeekerValue.NextStop;
						}
						else
						{
						    m_value				= ESeekerValue.NextPlay;
						}
					}
					
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
			
			public void						SetValue(ESeekerValue value)
			{
				if(this.m_value != value)
				{
					this.m_value			= value;
					m_isWaitingResponse		= true;
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Model);
					}
					
					// Record
					if(scene.sceneRecorder != null && scene.sceneRecorder.isRecording)
					{
						scene.sceneRecorder.Add(this.reference, ((int)this.m_value).ToString());
					}
				}
			}
	    }

	    /**
	     *
	     */
	    public class Chart: Base
	    {	
			/// <summary>
			/// Text value from CharString frames, with an optional date selector, view selector and
			/// refresh pulse.
			/// </summary>
			private string						    m_value					= string.Empty;	
			
			public DatePicker						dateSelector			= null;
			public Combo							viewSelector			= null;
			
			public Pulse							enableDataReceive		= null;
			public int             			        refreshTime				= 0;
			
			public Chart(Scene scene) : base(scene)
			{
			}

			public override EType eType
			{
				get
				{
					return EType.Chart;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				
				m_value					= string.Empty;
			}
			
			public override string ToString()
			{
				return string.Format("[Chart] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public string							value
			{
				get
				{
					return m_value;
				}
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				// w8 frame.scope or frame.type check
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.CharString)
				{
					m_value					= frame.GetAsString();
					
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
			
			public void						SetValue(string value)
			{
			}
	    }
	    
	    /**
	     *
	     */
	    public class DatePicker: Base
	    {	
			/// <summary>
			/// Date value. An unreadable frame falls back to the current date and time.
			/// </summary>
			private DateTime						m_value					= DateTime.Now;			
			
			public DatePicker(Scene scene) : base(scene)
			{
			}

			public override EType eType
			{
				get
				{
					return EType.DatePicker;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				
				m_value				= DateTime.Now;
			}
			
			public override string ToString()
			{
				return string.Format("[DatePicker] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public DateTime							value
			{
				get
				{
					return m_value;
				}
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				// w8 frame.scope or frame.type check
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.CharString)
				{
					string strDate	= frame.GetAsString();
					int y = 0;
					int m = 0;
					int d = 0;
					try
					{
						//"28/11/2013"
						d				= int.Parse(strDate.Substring(0, 2));
						// Fixed positions: day from characters 0–1, month from 3–4, year from 6–9.
						// Any separator is accepted, and shorter text or an invalid date falls
						// back to DateTime.Now.
						m				= int.Parse(strDate.Substring(3, 2));
						y				= int.Parse(strDate.Substring(6, 4));
						m_value			= new DateTime(y,m,d);
					}
					catch(Exception)
					{
						m_value			= DateTime.Now;
					}
										
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
			
			public void						SetValue(DateTime value)
			{
				if(this.m_value != value)
				{
					// new DateTime(Ticks) keeps the instant but sets Kind to Unspecified.
					this.m_value			= new DateTime(value.Ticks);
					m_isWaitingResponse		= true;
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Model);
					}
				}
			}
	    }
	    
	    public class WeekTimerCalendar: Base
	    {	
	    	/// <summary>
	    	/// Replaced when Parse hands over the scene timer collection through
	    	/// SetWeekTimerCollection.
	    	/// </summary>
	    	private SceneWeekTimerCollectionCalendar		m_timersCalendar		= new SceneWeekTimerCollectionCalendar();
			private string									m_value					= string.Empty;			
			
			public WeekTimerCalendar(Scene scene) : base(scene)
			{
			}

			public override EType eType
			{
				get
				{
					return EType.WeekTimerCalendar;
				}
			}
			
			public SceneWeekTimerCollectionCalendar			timersCalendar
			{
				get
				{
					return m_timersCalendar;
				}
			}
			
			public string									value
			{
				get
				{
					return m_value;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				
				m_value				                        = string.Empty;
				m_timersCalendar.RemoveAllTimers();
			}
			
			public override string ToString()
			{
				return string.Format("[WeekTimerCalendar] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public void SetWeekTimerCollection(SceneWeekTimerCollection timerCollection)
			{
			    // Builds a new calendar view over the given collection; data built before this
			    // call is not carried over.
			    m_timersCalendar        = new SceneWeekTimerCollectionCalendar(timerCollection);
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				// w8 frame.scope or frame.type check
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.CharString)
				{
					m_value					= frame.GetAsString();
					// The same text is stored and rebuilt into days.
					m_timersCalendar.BuildDaysFromJsonData(frame.GetAsString());
					
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
			
			public void						SetValue(string value)
			{
			    if(m_value != value)
			    {
			        m_value                 = value;
			        m_timersCalendar.BuildDaysFromJsonData(m_value);
				    m_isWaitingResponse	    = true;
				    
				    if(m_onValueChangeCallback != null)
				    {
					    m_onValueChangeCallback(this,EChanger.Model);
				    }
			    }
			}
			
			public void						SetValue(SceneWeekTimerCollectionCalendar value)
			{
			    // Goes through the string setter, so an unchanged serialized form does nothing.
			    SetValue(value.ToString());
			}
			
	    }
	    
	    
	    /**
	     *
	     */
	    public class RemoteScenario: Base
	    {	
	    	/// <summary>
	    	/// Logic component whose command and state follow the scene recorder.
	    	/// </summary>
	    	private LogicCommand					m_logicCommand		    = new LogicCommand();
	    	
			private ESceneRecorderState				m_value					= ESceneRecorderState.Unknown;			
			
			public RemoteScenario(Scene scene) : base(scene)
			{
			}

			public override EType eType
			{
				get
				{
					return EType.RemoteScenario;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				
				// The logic flag must be set here, before registration, so
				// scene_update_component_reference puts the node in the logic index.
				m_isLogicComponent    	                    = true;
				m_value				                        = ESceneRecorderState.Unknown;
				m_logicCommand.Init();
                
                // Subscribes an anonymous handler, so each Init call adds one more. When the
                // recorder reports Stop, the node moves to Stop.
                scene.sceneRecorder.onRecordingStateChange  += delegate (ESceneRecorderState eState){
                    
                    switch(eState)
                    {
                        case ESceneRecorderState.Stop:
                        {
                            this.SetValue(ESceneRecorderState.Stop);
                        }
                        break;
                    }
                };
			}
			
			public override string ToString()
			{
				return string.Format("[RemoteScenario] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public LogicCommand						logicCommand
			{
				get
				{
					return m_logicCommand;
				}
			}
			
			public ESceneRecorderState				value
			{
				get
				{
					return m_value;
				}
			}
			
			public void						SetValue(ESceneRecorderState eState)
			{
// Make sure Recording is not stopped because of the next command
				switch(eState)
				{
					case ESceneRecorderState.Recording:
					case ESceneRecorderState.Stop:
					{
						if(scene.sceneRecorder.isRecording && scene.sceneRecorder.pid != reference)
						{
							string pid = scene.sceneRecorder.pid;
							if(scene.components.ContainsKey(pid))
							{
								List<Base> components = scene.components[pid];
								for(int i=0; i<components.Count; i++)
								{
									Base current = components[i];
									if(current.eType == EType.RemoteScenario)
									{
										RemoteScenario temp = current as RemoteScenario;
										temp.SetValue(ESceneRecorderState.Stop); 
									}
								}
							}
							scene.sceneRecorder.Stop();
						}
					}
					break; // case Recording, Stop
				}

				// Prepares the command for the new state. Play and Recording/Stop set the value to
				// 1 or 0, Recording also starts the recorder, and StopAndSave sends the recorded
				// steps and stops the recorder.
				switch(eState)
				{
					case ESceneRecorderState.Play:
					m_logicCommand.wantsReturn	    = false;
					m_logicCommand.command		    = "remotescenario_value_set";
					m_logicCommand.args			    = "{\"value\":\"1\"}";
					break;
					
					case ESceneRecorderState.Recording:
					m_logicCommand.wantsReturn	    = false;
					m_logicCommand.command		    = "remotescenario_value_set";
					m_logicCommand.args			    = "{\"value\":\"0\"}";
					
					// Control recorder
					scene.sceneRecorder.Start(reference);
					break;
					
					case ESceneRecorderState.Stop:
					m_logicCommand.wantsReturn	    = false;
					m_logicCommand.command		    = "remotescenario_value_set";
					m_logicCommand.args			    = "{\"value\":\"0\"}";
					break;
					
					case ESceneRecorderState.StopAndSave:
					m_logicCommand.wantsReturn	    = true;
					m_logicCommand.command		    = "remotescenario_set";
					m_logicCommand.args			    = scene.sceneRecorder.ToLogicString();
					
					// Control recorder
					scene.sceneRecorder.Stop();
					break;
				}
				
				// Notifies only on an actual change. Entering or leaving Recording also clears the
				// waiting flag and fires an Eve notice at once, so listeners see Model followed by
				// Eve.
				if(m_value != eState)
				{
				    bool isStatePreviouslyRecording     = (m_value == ESceneRecorderState.Recording) ? true : false;
					m_value				                = eState;
					m_isWaitingResponse	                = true;
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Model);
					}
					
					// Signals
					if(m_value == ESceneRecorderState.Recording || isStatePreviouslyRecording)
					{
						m_isWaitingResponse	            = false;
						if(m_onValueChangeCallback != null)
						{
							m_onValueChangeCallback(this,EChanger.Eve);
						}
					}
				}
			}
			
			public override bool SetValue(IEdenLogicParser sender,IEdenLogicFrame source,string senderCommand,uint parameterID,int mid, string strCommandType,Dictionary<string,object> jsonArgs)
			{
				// Timer commands are handled by Base and return false here.
				if(base.SetValue(sender, source, senderCommand, parameterID, mid, strCommandType, jsonArgs))
				{
					return false;
				}

				ESceneRecorderState eTemp	= this.m_value;
				
				/*
				 * Should not be needed, but w8
				 */
				if(strCommandType == "remotescenario_set")
				{
					eTemp	= ESceneRecorderState.StopAndSave;
				}
				else if(strCommandType == "remotescenario_value_set" || strCommandType == "remotescenario_value_get")
				{
					if(jsonArgs.ContainsKey("value"))
	      			{
		      			int	temp = 0;
		      			if(int.TryParse(jsonArgs["value"].ToString(), out temp))
		      			{
				    		// Any non-zero value becomes state 1 and zero becomes state 0, cast to
				    		// ESceneRecorderState.
				    		eTemp	= (ESceneRecorderState)(temp==0?0:1);
	      				}
	      			}
				}
				

				this.m_value		                = eTemp;
				this.m_isWaitingResponse	        = false;
				
				if(m_onValueChangeCallback != null)
				{
					m_onValueChangeCallback(this,EChanger.Eve);
				}
				
				return true;
			}
	    }
	    
	    /**
	     * a BarGraph component defines a bargraph widget
	     */
	    public class BarGraph: Base
	    {
			/// <summary>
			/// Float value; data is the Info whose text feeds the value through the parsed
			/// callback.
			/// </summary>
			private float						    m_value					= 0;
			
			public float							value
			{
				get
				{
					return m_value;
				}
			}
			
			public Info								data					= null;
			public  float								min						= 0;
			public float								max						= 0;
			public int									bars					= 0;
			public int									mode					= 0;
			public int									direction				= 0;
			
			public BarGraph(Scene scene) : base(scene)
			{
				data	= new Info(scene);
			}
			
			public override EType eType
			{
				get
				{
					return EType.BarGraph;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				
				data.Init();
				
				min						= max	= 0;
				bars					= mode	= direction = 0;
				
				m_value					= 0;
				
			}
			
			public override string ToString()
			{
				return string.Format("[BarGraph] type={0},reference={1},name={2}", eType, reference,name);
			}
						
			public void						SetValue(float value)
			{
				if(m_value != value)
				{
					m_value					= value;
					m_isWaitingResponse		= true;
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Model);
					}
				}
			}
			
			/// <summary>
			/// Lets the caller pass the change origin; the Info callback forwards the origin it
			/// received.
			/// </summary>
			public void						SetValue(float value, EChanger eChanger)
			{
				if(m_value != value)
				{
					m_value					= value;
					m_isWaitingResponse		= true;
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,eChanger);
					}
				}
			}
	    }
	    
	    /**
	     * a time component defines a time
	     */
	    public class Time: Base
	    {
			/// <summary>
			/// Plain text field with no frame handling here.
			/// </summary>
			public string						        value					= string.Empty;


			public Time(Scene scene) : base(scene)
			{
			}
			
			public override EType eType
			{
				get
				{
					return EType.Time;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				
				value					= string.Empty;
			}
			
			public override string ToString()
			{
				return string.Format("[Time] type={0},reference={1},name={2}", eType, reference,name);
			}
	    }
	    
	    
	    public class WeekTimer: Base
	    {
			public bool						        isDefault				= false;
    	    public WeekTimer(Scene scene) : base(scene)
    	    {
    	    }
    	    
    	    public override EType eType
    	    {
    		    get
    		    {
    			    return EType.WeekTimer;
    		    }
    	    }
    	    
    	    public override void	Init()
    	    {
    		    base.Init();
    		    
    		    // Explicitly not a logic component.
    		    isDefault               = false;
    		    m_isLogicComponent      = false;
    	    }
    	    
    	    public override string ToString()
    	    {
    		    return string.Format("[WeekTimer] type={0},reference={1},name={2},default={3}", eType, reference,name,isDefault);
    	    }
	    }

	    public class WidgetThermostat: Base
	    {
	        /// <summary>
	        /// Created in the constructor; parsing sets only its reference.
	        /// </summary>
	        public Info         temperature         = null;

    	    public WidgetThermostat(Scene scene) : base(scene)
    	    {
    	        temperature = new Info(scene);
    	    }
    	    
    	    public override EType eType
    	    {
    		    get
    		    {
    			    return EType.WidgetThermostat;
    		    }
    	    }
    	    
    	    public override void	Init()
    	    {
    		    base.Init();
    		    
                temperature.Init();
    	    }
    	    
    	    public override string ToString()
    	    {
    		    return string.Format("[WidgetThermostat] type={0},reference={1},name={2}", eType, reference,name);
    	    }
	    }
	    

	    public class WidgetDimmer: Base
	    {
	        /// <summary>
	        /// Both are created in the constructor; Init clears their references, so parsing fills
	        /// them afterward.
	        /// </summary>
	        public Switch       power       = null;
	        public Slider       intensity   = null;

    	    public WidgetDimmer(Scene scene) : base(scene)
    	    {
    	        power       = new Switch(scene);
    	        intensity   = new Slider(scene);
    	    }
    	    
    	    public override EType eType
    	    {
    		    get
    		    {
    			    return EType.WidgetDimmer;
    		    }
    	    }
    	    
    	    public override void	Init()
    	    {
    		    base.Init();
    		    
                power.Init();
                intensity.Init();
    	    }
    	    
    	    public override string ToString()
    	    {
    		    return string.Format("[WidgetDimmer] type={0},reference={1},name={2}", eType, reference,name);
    	    }
	    }

		/**
	     * a shell component defines an shell
	     */
	    public class Shell: Base
	    {
			
			/// <summary>
			/// The scene's single built-in shell; its reference comes from the project or from
			/// InitWithoutParse.
			/// </summary>
			public Shell(Scene scene) : base(scene)
			{
			}
			
			public override EType eType
			{
				get
				{
					return EType.Shell;
				}
			}
			
			public override void	Init()
			{
				base.Init();
			}
			
			public override string ToString()
			{
				return string.Format("[Shell] type={0},reference={1},name={2}", eType, reference,name);
			}
	    }
	    
	    /**
	     * a LogicDataTunnel component defines an LogicDataTunnel
	     */
	    public class LogicDataTunnel: Base
	    {
			/// <summary>
			/// m_value holds the last text received or set; m_json holds that text parsed as a JSON
			/// object, or null.
			/// </summary>
			private Dictionary<string,object>		m_json					= null;
			private string							m_value					= string.Empty;

			public LogicDataTunnel(Scene scene) : base(scene)
			{
			}
			
			public override EType eType
			{
				get
				{
					return EType.LogicDataTunnel;
				}
			}
			
			
			
			public string							value
			{
				get
				{
					return m_value;
				}
			}
			
			public Dictionary<string,object>		json
			{
				get
				{
					return m_json;
				}
			}
			
			public override void	Init()
			{
				base.Init();
			}
			
			public override string ToString()
			{
				return string.Format("[LogicDataTunnel] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.CharString)
				{
					m_value	                = frame.GetAsString();
					
					try
					{
						// Text that is not a JSON object gives null through the cast; parse errors
						// also give null.
						m_json  = JSON.Parse(m_value) as Dictionary<string,object>;
					}
					catch
					{
						m_json = null;
					}
					
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
			
			/// <summary>
			/// Always notifies with Model, even when the text did not change; m_json is not updated
			/// here.
			/// </summary>
			public void						SetValue(string value)
			{
				m_value					    = value;
				m_isWaitingResponse		    = true;
				if(m_onValueChangeCallback != null)
				{
					m_onValueChangeCallback(this,EChanger.Model);
				}
			}
	    }
	    

	    /**
	     * a Remote component defines an remote control
	     */
	    public class RemoteControl: Base
	    {
			/// <summary>
			/// Devices resolved from gui/rc_components; entries that were not MultimediaDevice are
			/// null.
			/// </summary>
			public List<MultimediaDevice>	        multimediaDevice		= new List<MultimediaDevice>();
			
			public RemoteControl(Scene scene) : base(scene)
			{
			}
			
			public override EType eType
			{
				get
				{
					return EType.RemoteControl;
				}
			}
			
			public override void	Init()
			{
				base.Init();
			}
			
			public override string ToString()
			{
				return string.Format("[RemoteControl] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.UChar)
				{
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
	    }
	    
	    public class MultimediaDevice: Base
	    {
			/// <summary>
			/// The navigator, keypad and extra component are parsed from gui/main, gui/key and
			/// gui/more, each with this device as parent.
			/// </summary>
			public bool								hideIcon				= false;
			public NavigationPad			        navigator				= null;
			public KeyPad							keyPad					= null;
			public Base								more					= null;
			public string							title					= string.Empty;
			
			public MultimediaDevice(Scene scene) : base(scene)
			{
			}

	    	public override EType eType
			{
				get
				{
					return EType.MultimediaDevice;
				}
			}
			
			public override void	Init()
			{
				base.Init();
			}
			
			public override string ToString()
			{
				return string.Format("[MultimediaDevice] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.UChar)
				{
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
			
			public void						SetValue(int index, int option, int value)
			{
				
			}
	    }
	    
	    
	    /**
	     * a ListView component defines an listview
	     */
	    public class ListView: Base
	    {
	    	/// <summary>
	    	/// Holds linked components and shows either all of them or those whose value matches
	    	/// filterValue.
	    	/// </summary>
	    	public delegate void									PtrOnComponentsChangeCallback(ListView sender);
	    	
	    	protected PtrOnComponentsChangeCallback					m_onComponentsChangeCallback;
	    	
	    	private List<Base>										m_components									= new List<Base>();
	    	private List<Base>										m_filteredComponents							= new List<Base>();
	    	
	    	private string											m_filterValue									= string.Empty;
	    	
			public ListView(Scene scene) : base(scene)
			{
			}
			
			public override EType eType
			{
				get
				{
					return EType.ListView;
				}
			}
			
			
			public PtrOnComponentsChangeCallback					onComponentsChangeCallback
			{
				get
				{
					return m_onComponentsChangeCallback;
				}
				set
				{
					m_onComponentsChangeCallback	= value;
				}
			}
			    	
			/// <summary>
			/// Returns the live internal list, unfiltered when the filter is empty and filtered
			/// otherwise. Callers see later changes.
			/// </summary>
			public IList<Base>										components
			{
				get
				{
					IList<Base> recult	= null;
					if(string.IsNullOrEmpty(m_filterValue))
					{
						recult = m_components;
					}
					else
					{
						recult = m_filteredComponents;
					}
					return recult;
				}
			}
			
			/// <summary>
			/// Each added component notifies this list view of its value changes; Init unsubscribes
			/// them.
			/// </summary>
			public void												AddComponent(Base component)
			{
				m_components.Add(component);
				component.onValueChangeCallback += onBaseItemChange;
			}
			
			public string											filterValue
			{
				get
				{
					return m_filterValue;
				}
				set
				{
					if(value != m_filterValue)
					{
						m_filterValue = value;
						update_filtered_components();
					}
				}			
			}
			
			public override void									Init()
			{
				base.Init();
				foreach(Base item in m_components)
				{
					item.onValueChangeCallback -= onBaseItemChange;
				}
				m_components.Clear();
				m_filteredComponents.Clear();
				m_filterValue		= string.Empty;
			}
			
			public override string ToString()
			{
				return string.Format("[ListView] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public override void 									SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.CharString)
				{
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
			
			public void												SetValue(int index, int option, int value)
			{
				
			}
			
			/// <summary>
			/// Only Eve changes refilter, so local edits do not reorder the visible list until a
			/// reply arrives.
			/// </summary>
			private void											onBaseItemChange(Base sender,EChanger eChanger)
			{
				if(eChanger == EChanger.Eve)
				{
					update_filtered_components();
				}
			}
			
			/// <summary>
			/// Rebuilds the filtered list by calling HasValueEqualTo on each component, then fires
			/// the components callback, even when the result did not change.
			/// </summary>
			private void											update_filtered_components()
			{
				m_filteredComponents.Clear();
				for(int i=0; i<m_components.Count; i++)
				{
					if(m_components[i].HasValueEqualTo(m_filterValue))
					{
						m_filteredComponents.Add(m_components[i]);
					}
				}
				if(m_onComponentsChangeCallback != null)
				{
					m_onComponentsChangeCallback(this);
				}
			}
	    }
	    
	    /**
	     * a NavigationPad component defines an navigationpad
	     */
	    public class NavigationPad: Base
	    {
			/// <summary>
			/// Each field is the component linked to one button, or null for "none". repeatTime is
			/// the parsed gui/repeattime divided by 10, or -1.
			/// </summary>
			public Base                             Up;
			public Base                             Down;
			public Base                             Left;
			public Base                             Right;
			public Base                             Ok;
			public Base                             F1;
			public Base                             F2;
			public Base                             F3;
			public Base                             F4;
			public Base                             Preset1;
			public Base                             Preset2;
			public Base                             Preset3;
			public Base                             Preset4;
			public Base                             Preset5;
			public Base                             Preset6;
			public float							repeatTime	= -1;
			
			public NavigationPad(Scene scene) : base(scene)
			{
			}
			
			public override EType eType
			{
				get
				{
					return EType.NavigationPad;
				}
			}
			
			public override void	Init()
			{
				base.Init();
			}
			
			public override string ToString()
			{
				return string.Format("[NavigationPad] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				// w8 frame.scope or frame.type check
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				// Notifies for every frame, whatever its value type.
				if(m_onValueChangeCallback != null)
				{
					m_onValueChangeCallback(this,EChanger.Eve);
				}
			}
			
			/// <summary>
			/// Stores neither the index nor the value; it only marks the pad as waiting and
			/// notifies with Model.
			/// </summary>
			public void						SetValue(int index, int value)
			{
				m_isWaitingResponse		= true;
				if(m_onValueChangeCallback != null)
				{
					m_onValueChangeCallback(this,EChanger.Model);
				}				
			}
	    }
        	
	    /**
	     * a KeyPad component defines a numeric keypad
	     */
	    public class KeyPad: Base
	    {
			/// <summary>
			/// Twelve entries in key order K1–K9, KA, K0, KB; null stands for an absent or
			/// unsupported key.
			/// </summary>
			public List<Base>						Keys					= new List<Base>();

			public KeyPad(Scene scene) : base(scene)
			{
			}
			
			public override EType eType
			{
				get
				{
					return EType.KeyPad;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				
				Keys.Clear();
			}
			
			public override string ToString()
			{
				return string.Format("[KeyPad] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				// w8 frame.scope or frame.type check
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(m_onValueChangeCallback != null)
				{
					m_onValueChangeCallback(this,EChanger.Eve);
				}
			}
			
			public void						SetValue(int index, int value)
			{
				m_isWaitingResponse		= true;
				
				if(m_onValueChangeCallback != null)
				{
					m_onValueChangeCallback(this,EChanger.Model);
				}				
			}
	    }
        
        /// <summary>
        /// Display format for numeric info text: digits, decimals, a divisor and a suffix, with the
        /// divisor defaulting to 1.
        /// </summary>
        public class TextFormat
	    {
			public byte			digits		= 0;
			public byte			decimals	= 0;
			public double		divisor		= 1.0f;			
			public string		suffix		= string.Empty;
	    }

	   	/// <summary>
	   	/// x and y hold the target menu and tab ids parsed from gui/menu_item_id and
	   	/// gui/tab_item_id.
	   	/// </summary>
	   	public class GoTo : Base
        {
	   		int _x;
	   	 	int _y;
	   	 
			public GoTo(Scene scene) : base(scene)
			{
			}
			
			public override EType eType
			{
				get
				{
					return EType.GoTo;
				}
			}
			public int x {
				get {
					return _x;
				}
				set {
					_x = value;
				}
			}
			public int y {
				get {
					return _y;
				}
				set {
					_y = value;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				_x 	= -1;
		   	 	_y 	= -1;
			}
			
			public override string ToString()
			{
				return string.Format("[GoTo] type={0},reference={1},name={2}", eType, reference,name);
			}

        }
        
	    /**
	     * a Clima component defines an air conditioning unit
	     */
	    public class Clima: Base
	    {
			/// <summary>
			/// References to the sub-components that make up the climate unit. Each stays null when
			/// absent, "none" or of another type.
			/// </summary>
			public Info                             temperature			= null;
			public Info                             workingSpeed		= null;

			public Thermostat                		setPoint			= null;
			public Combo							mode				= null;
			public Combo							fanSpeed			= null;
			public Combo							verticalVanePosition= null;
			public Combo							horizontalVanePosition	= null;
			public Combo							season				= null;
			public TimedThermostat					timedThermostat		= null;			
			public Switch							workingStatus		= null;
			
			public Switch							onOffSwitch			= null;
			
			public Scenario							powerOnScenario		= null;
			public Scenario							powerOffScenario	= null;
			
			public Clima(Scene scene) : base(scene)
			{
			}
			
			public override EType eType
			{
				get
				{
					return EType.Clima;
				}
			}
			
			public override void	Init()
			{
				base.Init();
			}
			
			public override string ToString()
			{
				return string.Format("[Clima] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.UChar)
				{
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
	    }
	    
		public class CheckIn: Base
	    {
			public CheckIn(Scene scene) : base(scene)
			{
			}
			
			public override EType eType
			{
				get
				{
					return EType.CheckIn;
				}
			}
			
			public override void	Init()
			{
				base.Init();
			}
			
			public override string ToString()
			{
				return string.Format("[CheckIn] type={0},reference={1},name={2}", eType, reference,name);
		    }	    
		}
		
		/// <summary>
		/// udnDefaultDevice comes from gui/udndevice; base.Init does not touch it.
		/// </summary>
		public class MediaController: Base
	    {
			public string    udnDefaultDevice = string.Empty;
			
			public MediaController(Scene scene) : base(scene)
			{
			}
			
			public override EType eType
			{
				get
				{
					return EType.MediaController;
				}
			}
			
			public override void	Init()
			{
			    udnDefaultDevice = string.Empty;
			    
				base.Init();
			}
			
			public override string ToString()
			{
				return string.Format("[MediaController] type={0},reference={1},name={2}", eType, reference,name);
			}
	    }
	    
	    public class TextEntry : Base
	    {
	    	private Info						_infoValue;
			
			public TextEntry(Scene scene) : base(scene)
			{
			}
			
			public override EType eType
			{
				get
				{
					return EType.TextEntry;
				}
			}
			
			public Info							infoValue
			{
				get
				{
					return _infoValue;
				}
				set
				{
					_infoValue	= value;
				}
			}
			
			public override void				Init()
			{
				base.Init();
			}
			
			public override string ToString()
			{
				return string.Format("[TextEntry] type={0},reference={1},name={2}", eType, reference,name);
			}
        }
	   
		/// <summary>
		/// Text value from CharString frames or the string setter.
		/// </summary>
		public class Dynamic: Base
		{
			private string			m_value				= string.Empty;
			
			public Dynamic(Scene scene) : base(scene)
	    	{
	    	}
	    
			public override EType eType
			{
				get
				{
					return EType.Dynamic;
				}
			}
	
	    	public override void	Init()
			{
				base.Init();
				m_value					= string.Empty;
			}
			
			public override string ToString()
			{
				return string.Format("[Dynamic] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public string							value
			{
				get
				{
					return m_value;
				}
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				// w8 frame.scope or frame.type check
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.CharString)
				{
					m_value					= frame.GetAsString();
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
			
			public void						SetValue(string value)
			{
				if(this.m_value != value)
				{
					this.m_value			= value;
					m_isWaitingResponse		= true;
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Model);
					}
				}
			}
	    }
	    
	    /// <summary>
	    /// Links to its name Info, id Info and Dynamic, set by position from gui/components.
	    /// </summary>
	    public class Seat : Base
	    {
	        public              Dynamic     dynamic         = null;
	        public              Info        seatID          = null;
	        public              Info        seatName        = null;
	        private             string      m_value         = string.Empty;
	        
			public Seat(Scene scene) : base(scene)
			{
			}
			
			public override EType eType
			{
				get
				{
					return EType.Seat;
				}
			}
			
			public override void	Init()
			{
				base.Init();
				m_value	= string.Empty;
			}
			
			public override string ToString()
			{
				return string.Format("[Seat] type={0},reference={1},name={2}", eType, reference,name);
			}
			
			public string				        value
			{
				get
				{
					return m_value;
				}
			}
			
			public override void 			SetValue(IFrame frame)
			{
				base.SetValue(frame);
				
				// w8 frame.scope or frame.type check
				if(frame.scope == EProtocolDataFrameScope.Physical || frame.scope == EProtocolDataFrameScope.Response)
				{
					m_isWaitingResponse		= false;
				}
				
				if(frame.typeValue == EValue.CharString)
				{
					m_value					= frame.GetAsString();
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Eve);
					}
				}
			}
			
			public void						SetValue(string value)
			{
				if(this.m_value != value)
				{
					this.m_value			= value;
					m_isWaitingResponse		= true;
					if(m_onValueChangeCallback != null)
					{
						m_onValueChangeCallback(this,EChanger.Model);
					}
				}
			}
        }
	    #endregion Nodes
	}
}
