/*
 * Holds a shooter's gun state and reports every change to the GunStateChange delegate, which must
 * be assigned before any transition runs.
 */
using UnityEngine;

public class EnemyGun : MonoBehaviour
{

    public enum GunState
    {
        Idle, // kho
        BeginShot, // chuan bi ban
        Shotting, // ban roi
        EndShot // ket thuc ban
    }

    public delegate void GunStateChangeAction(GunState state);
    public GunStateChangeAction _gunStateChange;
    
    GunState _gunState;

    public void BeginShot()
    {
        State = GunState.BeginShot;
        _gunStateChange(State);
    }

    void BeginBullet()
    {
        State = GunState.Shotting;
        _gunStateChange(State);
    }

    void ShotDone()
    {
        // EndShot and then Idle are reported back to back, so a listener sees both within one
        // call.
        State = GunState.EndShot;
        _gunStateChange(State);
        State = GunState.Idle;
        _gunStateChange(State);
    }

    public GunStateChangeAction GunStateChange { get => _gunStateChange; set => _gunStateChange = value; }
    public GunState State { get => _gunState; set => _gunState = value; }
}
