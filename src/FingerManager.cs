/*
 * Polls Unity's mouse and touch input every frame and reports each finger's press, move and
 * release to registered listeners, keeping one entry per active finger id in the fingers
 * dictionary. Update sends each input to Add, which raises pressed for a new id and moved for a
 * known one, or to Remove, which raises released and deletes the entry. After all inputs,
 * listeners get one OnFingersUpdated call. Listeners, the metrics switch and the single instance
 * are static, so every caller shares them. Losing focus or pausing releases every finger, so no
 * press stays held.
 */
using System.Collections.Generic;
using UnityEngine;

public class FingerManager : MonoBehaviour
{
    private static FingerManager                            instance;

    /// <summary>
    /// Id used for the left mouse button; touches reporting this id are skipped in Update, so the
    /// two sources never share an entry.
    /// </summary>
    public const int                                        MOUSE_ID            = -1;

    private static List<IFingerChangeListener>              listeners           = new List<IFingerChangeListener>();
    private static bool                                     requireMetrics  = false;
    
    private Vector2                                         lastPosition;

    public Dictionary<int, FingerMetrics>                   fingers             = new Dictionary<int, FingerMetrics>();

    private void Awake()
    {
        instance = this;
        CustomAwake();
    }

    public static FingerManager Get()
    {
        // Falls back to searching the scene, then to creating a GameObject with the component, so
        // Get does not return null.
        if ( instance == null ) instance    = FindObjectOfType<FingerManager>();
        if ( instance == null )
        {
            GameObject gameObject           = new GameObject();
            gameObject.name                 = typeof( FingerManager ).ToString();
            instance                        = gameObject.AddComponent<FingerManager>();
        }

        return instance;
    }

    private void OnDestroy()
    {
        instance            = null;
        listeners.Clear();
    }

    public static void AddFingerChangeListener( IFingerChangeListener listener )
    {
        if( !listeners.Contains( listener ) ) listeners.Add( listener );
    }

    public static void RemoveFingerChangeListener( IFingerChangeListener listener )
    {
        if( listeners.Contains( listener ) ) listeners.Remove( listener );
    }

    /// <summary>
    /// Only fingers added after this call get metrics; entries already in the dictionary stay null.
    /// </summary>
    public static void SetMetricsRequired()
    {
        requireMetrics          = true;
    }

    public static Vector2 GetLastFingerPosition()    
    {
        return instance.lastPosition;
    }
    
    public static void OverrideLastFingerPosition( Vector2 position )
    {
        instance.lastPosition = position;
    }

    private void CustomAwake()
    {
        // Stops touches from also producing mouse events, which would otherwise report the same
        // finger a second time under MOUSE_ID.
        Input.simulateMouseWithTouches          = false;
    }

    private void RemoveAll()
    {
        // Removing from a Dictionary while enumerating it throws, so each pass takes the first
        // entry, removes it, breaks out and starts the enumeration again.
        while( fingers.Count > 0 )
        {
            foreach( var item in fingers )
            {
                // Null entries have no history, so the manager-wide last position is reported
                // instead.
                Remove( item.Key, item.Value != null ? item.Value.history.last() : lastPosition );
                break;
            }
        }
    }


    private void OnApplicationFocus( bool inFocus )
    {
        if( !inFocus )
        {
            Debug.Log( "Removing all fingers because application lost focus" );
            RemoveAll();
        }
    }

    private void OnApplicationPause( bool paused )
    {
        if( paused )
        {
            Debug.Log( "Removing all fingers because application paused" );
            RemoveAll();
        }
    }

    private void Add( int id, Vector2 position )
    {
        lastPosition                    = position;

        if( !fingers.ContainsKey( id ) )
        {
            if( requireMetrics ) fingers.Add(   id, new FingerMetrics( id ) );
            else                 fingers.Add(   id, null );

            if( requireMetrics ) fingers[id].AddPoint( position );

            foreach( IFingerChangeListener listener in listeners )
            {
                listener.OnFingerPressed( fingers[id], position );
            }
        }
        else
        {
            if( fingers[id] != null ) fingers[id].AddPoint( position );

            foreach( IFingerChangeListener listener in listeners )
            {
                listener.OnFingerMoved( fingers[id], position );
            }
        }
    }

    private void Remove( int id, Vector2 position )
    {
        lastPosition                    = position;

        if( fingers.ContainsKey( id ) )
        {
            if( fingers[id] != null )
            {
                fingers[id].AddPoint( position );
                fingers[id].End();
            }

            foreach( IFingerChangeListener listener in listeners )
            {
                listener.OnFingerReleased( fingers[id], position );
            }
            fingers.Remove( id );
        }
    }

    private void Update()
    {
        FingerMetrics.Update();

        #region Mouse Handling
        // Button down and button held both go through Add; the first call for MOUSE_ID raises
        // pressed and later ones raise moved.
        if     ( Input.GetMouseButtonDown( 0 ) )     Add( MOUSE_ID, Input.mousePosition );
        else if( Input.GetMouseButton( 0 ) )         Add( MOUSE_ID, Input.mousePosition );
        else if( Input.GetMouseButtonUp( 0 ) )       Remove( MOUSE_ID, Input.mousePosition );
        #endregion
        #region Touch Handling
        foreach ( Touch touch in Input.touches)
        {
            if( touch.fingerId == MOUSE_ID ) continue;

            switch ( touch.phase )
            {
                case TouchPhase.Began:
                case TouchPhase.Moved:
                // Stationary is handled like Moved, so a held finger raises OnFingerMoved every
                // frame and, with metrics on, adds a history point each frame.
                case TouchPhase.Stationary:     Add( touch.fingerId, touch.position );      break;
                case TouchPhase.Canceled:
                case TouchPhase.Ended:
                default:                        Remove( touch.fingerId, touch.position );   break;
            }
        }
        #endregion

        foreach( IFingerChangeListener listener in listeners )
        {
            listener.OnFingersUpdated();
        }
    }
}
