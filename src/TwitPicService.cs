/*
 * A MonoBehaviour that implements IRemoteService but adds no members.
 */
using UnityEngine;
using Server;

public class TwitPicService : MonoBehaviour, IRemoteService 
{
}
