/*
 * Holds the court's scene anchors and exposes them through the static Instance, which stays null
 * until Start runs. TennisBall judges landings with FieldCenter, CourtTopLeft and CourtBottomRight
 * and ends scripted flight with PointTopLeft and PointTopRight. ShadowTennisBall takes its height
 * from ShadowPosY.
 */
using UnityEngine;

public class TennisCourtVisuals : MonoBehaviour
{
    [SerializeField]
    public Transform PointTopLeft;

    [SerializeField]
    public Transform PointTopRight;

    [SerializeField]
    public Transform FieldCenter;

    public static TennisCourtVisuals Instance;

    [SerializeField]
    public Transform OpponentServePosA;

    [SerializeField]
    public Transform OpponentServePosB;

    [SerializeField]
    public Transform OpponentPosA;

    [SerializeField]
    public Transform OpponentPosB;

    [SerializeField]
    public Transform FriendPosA;

    [SerializeField]
    public Transform FriendPosB;

    [SerializeField]
    public Transform CourtTopLeft;

    [SerializeField]
    public Transform CourtBottomRight;

    [SerializeField]
    public Transform OpponentNormalServeCenter;

    [SerializeField]
    public Transform FriendNormalServeCenter;

    [SerializeField]
    public Transform PlayerServeCenter;

    [SerializeField]
    public Transform TrainingMachinePos;

    [SerializeField]
    public Transform ShadowPosY;


    void Start ()
    {
        Instance = this;
    }

    void Update ()
    {
	
	}
}
