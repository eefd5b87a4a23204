/*
 * Lets the user choose which statistics of each trend marker are checked, then writes those
 * choices back into the marker objects it was given. The constructor builds a three-level tree
 * from the list: one root, one node per marker, and one checkable node per statistic. It hides the
 * check boxes of the upper two levels through a native tree-view message. Select All and Clear All
 * change only the tree; the markers change only when OK is clicked, so Cancel leaves them
 * untouched.
 */
using System;
using System.Windows.Forms;
using static Selmetra.Thermography.SmartView.Components.ProfileCtrl;
using Selmetra.Thermography.IRAccess;
using System.Collections.Generic;
using System.Linq;
using Selmetra.Thermography.IRAccess.Language;
using System.Runtime.InteropServices;

namespace Selmetra.Thermography.SmartView.Components
{
	
	/// <summary>
	/// A trend marker selection dialog
	/// </summary>
	public partial class TrendMarkerSelectionDialog : Form
	{
		#region Members
		private List<TrendMarker> trendMarkers;

		/// <summary>
		/// Mirrors the Win32 TVITEM layout so a single item's state can be set through SendMessage;
		/// only mask, hItem, state and stateMask are filled in by HideCheckBox.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto, Pack = 8)]
		private struct TVITEM {
			public int mask;
			public IntPtr hItem;
			public int state;
			public int stateMask;
			[MarshalAs(UnmanagedType.LPTStr)] public string lpszText;
			public int cchTextMax;
			public int iImage;
			public int iSelectedImage;
			public int cChildren;
			public IntPtr lParam;
		}

		private const int TVIF_STATE        = 0x8;
		private const int TVIS_STATEIMAGEMASK = 0xF000;
		private const int TV_FIRST          = 0x1100;
		private const int TVM_SETITEM       = TV_FIRST + 63;

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, ref TVITEM lParam);
		#endregion  Members

		#region Accessors
		public List<TrendMarker> TrendMarkerList
		{
			get { return trendMarkers; }
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Default Constructor with parameters
		/// </summary>
		public TrendMarkerSelectionDialog(List<TrendMarker> trendMarkers)
		{
			InitializeComponent();
			UpdateTranslations();
			// Kept so btnOK_Click can map the nth marker node back to trendMarkers[n]; the list
			// must keep its order while the dialog is open.
			this.trendMarkers = trendMarkers;			
			populateTreeView(trendMarkers);					
		}
		#endregion

		#region Methods
		public void UpdateTranslations()
		{
			Text = LanguageLookup.GetString("SELECT_MARKERS_FOR_TRENDING_GRAPH");
			btnOK.Text = LanguageLookup.GetString("OK");
			btnCancel.Text = LanguageLookup.GetString("CANCEL");
		}
		
		#endregion Methods

		#region Event Handlers
		private void populateTreeView( List<TrendMarker> trendMarkers)
		{
			treeViewMarkers.Nodes.Add(LanguageLookup.GetString("MARKERS"));
			int nodeId = 0;
			foreach (TrendMarker marker in trendMarkers)
			{
				// Nodes.Add appends, so this marker's node sits at index nodeId under the root,
				// which is where its statistic nodes are added below.
				treeViewMarkers.Nodes[0].Nodes.Add(marker.name);
				foreach (KeyValuePair<MarkerStatisticType, bool> statistic in marker.markerStatistics)
				{
					TreeNode node = new TreeNode();
					node.Checked = statistic.Value;
					// A key outside these four cases leaves the node without text, but the node is
					// still added, so node positions keep matching the statistic order.
					switch (statistic.Key)
					{
						case MarkerStatisticType.Min:
							{
								node.Text = LanguageLookup.GetString("MIN");
								break;
							}
						case MarkerStatisticType.Max:
							{
								node.Text = LanguageLookup.GetString("MAX");
								break;
							}
						case MarkerStatisticType.Average:
							{
								node.Text = LanguageLookup.GetString("AVG");
								break;
							}
						case MarkerStatisticType.Point:
							{
								node.Text = LanguageLookup.GetString("VALUE");
								break;
							}
					}
					treeViewMarkers.Nodes[0].Nodes[nodeId].Nodes.Add(node);
				}
				nodeId++;
			}
			// Root and marker nodes lose their check boxes, so only statistic nodes can be
			// toggled.
			foreach (TreeNode rootNode in treeViewMarkers.Nodes)
			{
				HideCheckBox(treeViewMarkers, rootNode);
				foreach (TreeNode childNode in rootNode.Nodes)
				{
					HideCheckBox(treeViewMarkers, childNode);
				}
			}
			HideCheckBox(treeViewMarkers, treeViewMarkers.Nodes[0]);
			treeViewMarkers.ExpandAll();
			treeViewMarkers.TopNode = treeViewMarkers.Nodes[0];

		}

		/// <summary>
		/// btnOK has DialogResult.OK, so the dialog closes after this handler copies the check
		/// states back.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			int markerId = 0;
			foreach(TreeNode node in treeViewMarkers.Nodes[0].Nodes)
			{
				TrendMarker marker = trendMarkers[markerId];
				int statisticId = 0;

				foreach (TreeNode childNode in node.Nodes)
				{
					// Statistics are matched by position: the nth child node takes the nth key in
					// markerStatistics' enumeration order, so that order must be the same as when
					// populateTreeView added the nodes.
					marker.markerStatistics[marker.markerStatistics.ElementAt(statisticId).Key] =  childNode.Checked;
					statisticId++;
				}
				markerId++;
			}
		}

		private void HideCheckBox(TreeView tvw, TreeNode node)
		{
			TVITEM tvi = new TVITEM();
			tvi.hItem = node.Handle;
			// With TVIF_STATE in the mask and TVIS_STATEIMAGEMASK as the state mask, a state of 0
			// sets the item's state image index to 0, which draws no check box.
			tvi.mask = TVIF_STATE;
			tvi.stateMask = TVIS_STATEIMAGEMASK;
			tvi.state = 0;
			SendMessage(tvw.Handle, TVM_SETITEM, IntPtr.Zero, ref tvi);
		}

		/// <summary>
		/// Only the statistic level is touched; nothing reaches the markers unless OK follows.
		/// </summary>
		private void btnSelectAll_Click(object sender, EventArgs e)
		{
			foreach (TreeNode markerNode in treeViewMarkers.Nodes[0].Nodes)
			{
				foreach ( TreeNode stasticNode  in markerNode.Nodes)
				{
					stasticNode.Checked = true;
				}
			}
		}

		private void btnClearAll_Click(object sender, EventArgs e)
		{
			foreach (TreeNode markerNode in treeViewMarkers.Nodes[0].Nodes)
			{
				foreach (TreeNode stasticNode in markerNode.Nodes)
				{
					stasticNode.Checked = false;
				}
			}
		}
		#endregion Event Handlers
	}
}
