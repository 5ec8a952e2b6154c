using UnityEngine;
using Server;
using Server.Response;

/// <summary>
/// Holds no members; it only fills the IRemoteService role.
/// </summary>
public class TwitPicService : MonoBehaviour, IRemoteService 
{
}
