/*
 * Lazily creates one component that forwards user and game identifiers to the static Java method
 * "j" through Unity's Android bridge, with three overloads passing different argument
 * combinations.
 */
using UnityEngine;

public class PerftestManager : MonoBehaviour 
{
    static private PerftestManager instance_ = null;

    private AndroidJavaObject jc_ = new AndroidJavaClass("com.nhnent.perftest.perftestAPI");

    /// <summary>
    /// The first call builds a new GameObject carrying the component; later calls return the cached
    /// one.
    /// </summary>
    static public PerftestManager GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new GameObject("PerftestManager").AddComponent<PerftestManager>();
        }
        return instance_;
    }

    public void J(long UserNo, string sUserID, string GameID, string GameVersion)
    {
		if ( jc_ != null )
		{
			jc_.CallStatic("j", UserNo, sUserID, GameID, GameVersion);
		}
    }

    public void J(string sUserID, string GameID, string GameVersion)
    {
		if ( jc_ != null )
		{
			jc_.CallStatic ("j", sUserID, GameID, GameVersion);
		}
    }

    public void J(long UserNo, string GameID, string GameVersion)
    {
		if ( jc_ != null )
		{
			jc_.CallStatic("j", UserNo, GameID, GameVersion);
		}
    }
}
