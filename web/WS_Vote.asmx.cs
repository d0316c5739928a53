/*
 * Records and reports vote tallies stored as pipe-separated counts in the vote table's ValueStr
 * column. Submit checks a per-session flag: when it is set, Submit only returns the stored counts
 * via VoteValueList. Otherwise it adds one to each option marked "1" in valueList, writes the
 * joined counts back and sets the flag. Both methods return null when the id is not an integer or
 * no row matches.
 */
using System;
using System.Data;
using System.Web;
using System.Data.SqlClient;
using PelsaVio.Data;
using System.Web.SessionState;
using System.Web.Services;
/// <summary>
/// WS_Vote 的摘要说明
/// </summary>
[WebService(Namespace = "http://tempuri.org.sr/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[System.Web.Script.Services.ScriptService]
public class WS_Vote : System.Web.Services.WebService
{
    public WS_Vote() { }
    [WebMethod(EnableSession = true)]
    public String[] Submit(String voteId, String valueList)
    {
        int id;
        if (!(int.TryParse(voteId, out id)))
            return null;

        String[] ValueArray = null;
        if (VoteValidate(voteId))//验证是否可投票
        {
            ValueArray = VoteValueList(voteId);//获取当前值信息
            // A session that already voted gets the stored counts back, with a "+" appended to the
            // first one.
            ValueArray[0] = ValueArray[0] + "+";//临时效果
        }
        else
        {
            DbFactory factory = new DbFactory();
            IDb Idb = factory.DriverDb();
            Idb.Open();
            DataRow dr = Idb.TopRow("LabelStr,ValueStr", "vote", string.Format("voteId={0}", voteId), "");
            if (dr == null)
            {
                Idb.Close();
                return null;
            }
            String LabelStr = dr["LabelStr"].ToString();
            String[] LabelArray = LabelStr.Split('|');
            String ValueStr = dr["ValueStr"].ToString();
            String[] oldValueArray = ValueStr.Split('|');
            // Example: stored "3|5|2" and valueList "|0|1|1|" trim to 0,1,1, giving "3|6|3". Only
            // the shorter of the two lengths is walked, so extra entries on either side are left
            // alone.
            String[] ValueStrArray = valueList.Trim('|').Split('|');
            int ValueLength = Math.Min(ValueStrArray.Length, oldValueArray.Length);
            for (int i = 0; i < ValueLength; i++)
            {
                if (ValueStrArray[i] == "1")
                {
                    int value = Convert.ToInt32(oldValueArray[i]) + 1;
                    oldValueArray[i] = value.ToString();
                }
            }
            String newValueStr = String.Join("|", oldValueArray);
            // The caller receives the counts just computed, without re-reading the row.
            ValueArray = oldValueArray;
            String[,] strArray ={ { "ValueStr", newValueStr, "NText", "0" } };
            Idb.Update("Vote", strArray, string.Format("VoteId ={0}", voteId));
            Idb.Close();
            //把vote="1"记录到session
            Session[voteId + "vote"] = "1"; //投过票用1表示，没投过为null
        }
        return ValueArray;
    }
    [WebMethod(EnableSession = true)]
    public String[] VoteValueList(String voteId)
    {
        int id;
        if (!(int.TryParse(voteId, out id)))
            return null;
        DbFactory factory = new DbFactory();
        IDb Idb = factory.DriverDb();
        Idb.Open();
        DataRow dr = Idb.TopRow("ValueStr", "vote", string.Format("voteId={0}", voteId), "");
        if (dr == null)
        {
            Idb.Close();
            return null;
        }
        String ValueStr = dr["ValueStr"].ToString();
        String[] ValueArray = ValueStr.Split('|');
        Idb.Close();
        return ValueArray;
    }
    /// <summary>
    /// True means this session has already voted on the id, so Submit does not count the vote
    /// again.
    /// </summary>
    protected bool VoteValidate(String voteId)
    {
        if (Session[voteId + "vote"] == null)
            return false;

        return true;
    }
}
