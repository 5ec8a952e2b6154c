/*
 * Holds the calendar cover's game-mode entries and opens or closes the cover through the
 * animator's IsOpen bool. Assigning ActiveMode looks up the matching entry with GetModeUI and
 * hands it to ActiveModeUI. That setter clears IsSelected on the previous entry and sets it on the
 * new one, so at most one entry is flagged selected through this path.
 */
using System.Collections.Generic;
using UnityEngine;

public class CalendarCover : MonoBehaviour
{
    [SerializeField]
    private Animator _animator;
    public List<CalendarCoverGameMode> GameModes = new List<CalendarCoverGameMode>();
    [ExposedMethodAttribute("Open")]
    public string TestOpen   = "Open";
    [ExposedMethodAttribute("Close")]
    public string TestClose  = "Close";
    /// <summary>
    /// Starts as Undefined, so the first assignment of any other mode passes the change check and
    /// runs the lookup.
    /// </summary>
    private LTGameMode _activeModeType = LTGameMode.Undefined;
    private CalendarCoverGameMode _activeMode;

    public LTGameMode ActiveMode                { get { return _activeModeType; }
                                                  set {
                                                          if (_activeModeType != value)
                                                          {
                                                              _activeModeType = value;
                                                              // A mode with no entry yields null, which deselects
                                                              // the previous entry and leaves none selected.
                                                              this.ActiveModeUI = GetModeUI(_activeModeType);
                                                          }
                                                      }  
                                                }

    public CalendarCoverGameMode ActiveModeUI   { 
                                                  get { return _activeMode; }
                                                  private set {
                                                                  if (_activeMode != value)
                                                                  {
                                                                      if (_activeMode != null) _activeMode.UI.IsSelected = false;
                                                                      _activeMode = value;
                                                                      if (_activeMode != null) _activeMode.UI.IsSelected = true;
                                                                  }
                                                              }

                                                }

    public CalendarCoverGameMode GetModeUI(LTGameMode mode)
    {
        // Null list entries are skipped; the first match wins, and null is returned when nothing
        // matches.
        return GameModes.Find(x => x != null && x.Mode == mode);
    }

    public void Open()
    {
        _animator.SetBool("IsOpen", true);
    }

    public void Close()
    {
        _animator.SetBool("IsOpen", false);
    }
}
