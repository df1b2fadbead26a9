/*
 * Builds a plain panel for the programs with the most traffic in one direction. The panel holds a
 * bold heading and then up to five "name   rate" rows, highest first, or a no-data message when no
 * rule has traffic in that direction. The traffic comes from walking each row of the driver's rule
 * table and following that row's chain of rules through ListNetworkProcess's API calls. The two
 * subclasses at the end fix the direction, so each can be made without arguments.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Dragon
{
    /// <summary>
    /// The five programs with the most traffic in one direction, read once from the driver's rule
    /// table when the page is made.
    /// </summary>
    public class Top5Page : UserControl
    {
        protected Top5Page(bool _isDownload)
        {
            StackPanel panel = new StackPanel();
            panel.Children.Add(new TextBlock
            {
                Text = _isDownload ? Properties.Resources.strLocDNTOP5 : Properties.Resources.strLocUPTOP5,
                FontWeight = FontWeights.Bold
            });

            // Take(5) yields fewer rows when fewer rules have traffic. OrderByDescending is a
            // stable sort, so equal values keep the order the walk found them in: traffic of 300,
            // 900 and 300 shows 900 first, then the two 300s as found.
            List<KeyValuePair<string, ulong>> top5 = GetRuleTraffic(_isDownload).OrderByDescending(x => x.Value).Take(5).ToList();
            foreach (KeyValuePair<string, ulong> item in top5)
            {
                // The entries come one per rule, not one per name, so a program with several rules
                // that have traffic can appear more than once.
                panel.Children.Add(new TextBlock { Text = item.Key + "   " + BwUsagePage.ToKbps(item.Value) });
            }
            if (top5.Count == 0)
            {
                panel.Children.Add(new TextBlock { Text = Properties.Resources.strLocMsgNoTrafficData });
            }

            Content = panel;
        }

        /// <summary>
        /// Walks the rule table as ListNetworkProcess.GetAllNetworkProcess does and returns each
        /// rule with traffic in the given direction.
        /// </summary>
        private static List<KeyValuePair<string, ulong>> GetRuleTraffic(bool _isDownload)
        {
            List<KeyValuePair<string, ulong>> ruleTraffic = new List<KeyValuePair<string, ulong>>();
            ulong pqRuleTable = ListNetworkProcess.API_GetRuleTableMemAddr();
            // Both buffers are reused for every rule, and ToString copies the name into a new
            // string before the next call refills them.
            StringBuilder ProcessName = new StringBuilder(Constants.MAX_PATH);
            StringBuilder ProcessPath = new StringBuilder(Constants.MAX_PATH);
            // Rows 0 to 31 are walked. Each row's chain starts at its first rule and ends when
            // API_GetNextRule gives 0.
            for (uint row = 0; row < 32; row++)
            {
                for (ulong psrRule = ListNetworkProcess.API_GetFirstRule(ListNetworkProcess.API_GetTableRow(pqRuleTable, row));
                     psrRule != 0;
                     psrRule = ListNetworkProcess.API_GetNextRule(psrRule))
                {
                    // Only the download and upload counts are used. The other outputs are filled
                    // because the call takes them all.
                    ulong nPriority = 0, nBlock = 0, nSendLimit = 0, nRecvLimit = 0, nDownload = 0, nUpload = 0;
                    ListNetworkProcess.API_DrawListMem(psrRule, ref nDownload, ref nUpload, ref nPriority, ref nBlock, ref nSendLimit, ref nRecvLimit);
                    ulong nTraffic = _isDownload ? nDownload : nUpload;
                    // Rules with no traffic in the chosen direction are skipped, so their names
                    // are never looked up.
                    if (nTraffic > 0)
                    {
                        ListNetworkProcess.API_GetProcessNameByRule(psrRule, ProcessName, ProcessPath);
                        ruleTraffic.Add(new KeyValuePair<string, ulong>(ProcessName.ToString(), nTraffic));
                    }
                }
            }
            return ruleTraffic;
        }
    }

    public class DnTop5Page : Top5Page
    {
        public DnTop5Page() : base(true)
        {
        }
    }

    public class UpTop5Page : Top5Page
    {
        public UpTop5Page() : base(false)
        {
        }
    }
}
