/*
 * Lists each folder under the save path's Mods/Sources as a checkbox inside a list item and keeps
 * each checkbox's checked state in step with the list's selection, in both directions. It builds
 * the checked mods on a background thread. The build reads each mod's ModInfo.json for its
 * internal name and references, orders the mods so that a mod comes after the selected mods it
 * references, then compiles and packs each one into Mods/Local. While the build runs, console
 * output goes into the log text box, and every control update from the worker is queued through
 * the window's Dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Diagnostics;
using TAPI;
using NETTerraria = Terraria;
using FluentPath;
using Terraria;
using System.Threading;
using System.IO;
using LitJson;

namespace tAPI_Builder
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		public MainWindow()
		{
			Main.modBuilder = true;
			InitializeComponent();
			// Each level is created if it is absent, so the Directories listing below always has a
			// folder to read.
			FPath path = Main.SavePath;
			if (!path.Exists)
				path.CreateDirectory();
			path = path.Combine("Mods");
			if (!path.Exists)
				path.CreateDirectory();
			path = path.Combine("Sources");
			if (!path.Exists)
				path.CreateDirectory();
			foreach (FPath file in path.Directories)
			{
				CheckBox cb = new CheckBox();
				cb.HorizontalAlignment = HorizontalAlignment.Stretch;
				// The folder name shown here is the mod name that BtnBuild_Click later collects
				// and uses to build paths.
				cb.Content = file.FileName;
				ListBoxItem item = new ListBoxItem();
				item.Content = cb;
				// These handlers copy the check state into the list selection, and
				// ListMods_SelectionChanged copies the selection back, so a box and its item stay
				// equal.
				cb.Checked += cb_Checked;
				cb.Unchecked += cb_Unchecked;
				item.MouseDoubleClick += cb_MouseDoubleClick;
				ListMods.Items.Add(item);
			}
			ResetTbLogs();
		}

		public void ResetTbLogs()
		{
			TbLogs.Text = "Terraria 1.2.4.1, tAPI Builder " + API.MyVersion();
		}

		/// <summary>
		/// Items arrive as ListBoxItems, so each one is unwrapped to its CheckBox before the box's
		/// state is set.
		/// </summary>
		private void ListMods_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			foreach (object o in e.AddedItems)
			{
				object _o = o;
				if (_o is ListBoxItem)
					_o = ((ListBoxItem)_o).Content;
				if (_o is CheckBox)
				{
					CheckBox item = (CheckBox)_o;
					item.IsChecked = true;
				}
			}
			foreach (object o in e.RemovedItems)
			{
				object _o = o;
				if (_o is ListBoxItem)
					_o = ((ListBoxItem)_o).Content;
				if (_o is CheckBox)
				{
					CheckBox item = (CheckBox)_o;
					item.IsChecked = false;
				}
			}
		}

		/// <summary>
		/// Unchecks every box, which also clears the list selection through cb_Unchecked, then
		/// checks only this one and raises Click on BtnBuild, so a double-click builds just that
		/// mod.
		/// </summary>
		void cb_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (sender is ListBoxItem)
				sender = ((ListBoxItem)sender).Content;

			foreach (ListBoxItem listboxitem in ListMods.Items)
			{
				((CheckBox)listboxitem.Content).IsChecked = false;
			}
			CheckBox cb = (CheckBox)sender;
			cb.IsChecked = true;
			BtnBuild.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
		}

		void cb_Unchecked(object sender, RoutedEventArgs e)
		{
			foreach (ListBoxItem item in ListMods.Items)
			{
				if (item.Content == sender)
				{
					ListMods.SelectedItems.Remove(item);
					break;
				}
			}
		}

		void cb_Checked(object sender, RoutedEventArgs e)
		{
			foreach (ListBoxItem item in ListMods.Items)
			{
				if (item.Content == sender)
				{
					ListMods.SelectedItems.Add(item);
					break;
				}
			}
		}

		private void CBDetail_Check(object sender, RoutedEventArgs e)
		{
			CheckBox box = ((CheckBox)sender);
			// A null (indeterminate) state counts as off.
			ModCompile.detailBuild = box.IsChecked ?? false;
		}

		private void BtnSources_Click(object sender, RoutedEventArgs e)
		{
			OpenModFolder(true);
		}

		private void BtnCompiled_Click(object sender, RoutedEventArgs e)
		{
			OpenModFolder(false);
		}

		private void OpenModFolder(bool source)
		{
			FPath folder = new FPath(Environment.GetFolderPath(Environment.SpecialFolder.Personal)).Combine("My Games").Combine("Terraria").Combine("tAPI");
			FPath mods = folder.Combine("Mods").Combine(source ? "Sources" : "Local");
			// The folder is created if needed, and the result of CreateDirectory, cast to string,
			// is opened with Process.Start.
			Process.Start((string)mods.CreateDirectory());
		}

		private void BtnSelectAll_Click(object sender, RoutedEventArgs e)
		{
			// Adding to the selection checks each box through ListMods_SelectionChanged.
			var selected = ListMods.SelectedItems;
			foreach (ListBoxItem item in ListMods.Items)
			{
				if (!selected.Contains(item))
					selected.Add(item);
			}
		}

		private void BtnDeselectAll_Click(object sender, RoutedEventArgs e)
		{
			var selected = ListMods.SelectedItems;
			foreach (ListBoxItem item in ListMods.Items)
			{
				selected.Remove(item);
			}
		}

		private void BtnBuild_Click(object sender, RoutedEventArgs e)
		{
			ResetTbLogs();
			PbTotal.Value = PbTotal.Minimum;
			PbTask.Value = PbTask.Minimum;
			PbTotal.Visibility = PbTask.Visibility = Visibility.Hidden;
			DpanelMods.IsEnabled = false;
			// Checked names are gathered here on the UI thread because the worker thread must not
			// read the controls.
			var toBuild = new List<string>();
			foreach (ListBoxItem item in ListMods.Items)
			{
				CheckBox input = (CheckBox)item.Content;
				if (input.IsChecked == true)
				{
					toBuild.Add((string)input.Content);
				}
			}
			System.Windows.Threading.Dispatcher disp = this.Dispatcher;
			TextBoxTextWriter tbtw = new TextBoxTextWriter(TbLogs, this.Dispatcher);
			new Thread(() =>
			{
				TextWriter consoleOut = Console.Out;
				// The previous console writer is kept and put back once the worker finishes.
				Console.SetOut(tbtw);
				Console.WriteLine();
				try
				{
					var nameInternalName = new Dictionary<string, string>();
					var toBuildReferences = new Dictionary<string, List<string>>();
					foreach (string mod in toBuild)
					{
						FPath sources = Main.SavePath.Combine("Mods").Combine("Sources").Combine(mod);
						FPath modInfo = sources.Combine("ModInfo.json");
						List<string> modReferences = new List<string>();

						JsonData jd = null;
						try
						{
							// When ModInfo.json is missing, a blank one is generated. Any read or
							// parse failure, or a missing internalName, is wrapped in a
							// JsonException that the outer catch logs, and this stops the whole
							// build.
							jd = modInfo.Exists ? JsonMapper.ToObject(modInfo.Read()) : ModCompile.GenerateBlankModInfo(mod);
							nameInternalName[mod] = (string)jd["internalName"];
						}
						catch (Exception ex)
						{
							throw new JsonException("ModInfo Error: " + ex.Message, ex);
						}
						if (jd.Has("modReferences"))
						{
							var _jd = jd["modReferences"];
							for (int k = 0; k < _jd.Count; k++)
							{
								modReferences.Add((string)_jd[k]);
							}
						}

						toBuildReferences[mod] = modReferences;
					}
					// Ordering is done in passes. Each pass takes every mod that has no remaining
					// reference naming a mod still in toBuild. For example, if A references B and
					// B has no references, pass 1 takes B and removes B's internal name from A's
					// list, and pass 2 takes A, giving the order B, A. A reference to a mod that
					// was not selected never blocks a mod.
					var order = new List<string>();
					while (toBuild.Count != 0)
					{
						int oldCount = toBuild.Count;
						var toRemove = new List<string>();
						foreach (var mod in toBuild)
						{
							var references = toBuildReferences[mod];
							bool reference = true;
							if (references.Count > 0)
							{
								foreach (var r in references)
								{
									foreach (string other in toBuild)
									{
										if (nameInternalName[other] == r)
										{
											reference = false;
											break;
										}
									}
									if (!reference)
									{
										break;
									}
								}
							}
							if (reference)
							{
								order.Add(mod);
								toRemove.Add(mod);
							}
						}
						// Removal waits until after the foreach, because changing toBuild during
						// the loop would break the enumeration.
						foreach (var r in toRemove)
						{
							toBuild.Remove(r);
							foreach (var kvp in toBuildReferences)
							{
								kvp.Value.Remove(nameInternalName[r]);
							}
						}

						// A pass that removed nothing cannot make progress. The code first reports
						// a reference that is found in neither order nor toBuild, and otherwise
						// reports a cycle listing the first remaining mod and its remaining
						// references.
						if (oldCount == toBuild.Count)
						{
							foreach (string mod in toBuild)
							{
								var references = toBuildReferences[mod];
								foreach (var r in references)
								{
									if (!order.Contains(r) && !toBuild.Contains(r))
									{
										throw new Exception("Missing mod reference " + r + " for mod " + mod + "! Be sure to include it when building!");
									}
								}
							}
							var sb = new StringBuilder();
							sb.Append(toBuild[0]);
							foreach (var r in toBuildReferences[toBuild[0]])
							{
								sb.Append(", " + r);
							}
							throw new Exception("Found circular references in mods " + sb);
						}
					}



					FPath modLocal = Main.SavePath.Combine("Mods").Combine("Local");
					if (!modLocal.Exists)
						modLocal.CreateDirectory();
					disp.BeginInvoke(new Action(() => { PbTotal.Visibility = Visibility.Visible; }), System.Windows.Threading.DispatcherPriority.Normal, new object[0]);
					int modNow = 0;
					// The count starts at the total and drops by one for each failed mod.
					int successes = order.Count;
					foreach (string mod in order)
					{
						Console.WriteLine();
						Console.WriteLine("========================================");
						Console.WriteLine("Building mod " + mod);
						Console.WriteLine();

						Action<float> CompileProgress = (f =>
						{
							disp.BeginInvoke(new Action(() =>
							{
								// Compiling fills the first half of the bar, so with a range of
								// 0–100, f = 0.5 gives 25. A negative f hides the bar.
								PbTask.Value = PbTask.Minimum + (PbTask.Maximum - PbTask.Minimum) * f * 0.5;
								PbTask.Visibility = f < 0f ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
							}), System.Windows.Threading.DispatcherPriority.Normal, new object[0]);
						});
						Action<float> PackProgress = (f =>
						{
							disp.BeginInvoke(new Action(() =>
							{
								// Packing fills the second half of the bar, so f = 0.5 gives 75 on
								// a 0–100 range.
								PbTask.Value = PbTask.Minimum + (PbTask.Maximum - PbTask.Minimum) * (0.5f + f * 0.5f);
								PbTask.Visibility = f < 0f ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
							}), System.Windows.Threading.DispatcherPriority.Normal, new object[0]);
						});

						FPath pathSource = Main.SavePath.Combine("Mods").Combine("Sources").Combine(mod);
						FPath pathMod = modLocal.Combine(mod + ".tapimod");
						FPath pathLocal = modLocal.Combine(mod + ".tapi");
						// Compile writes the intermediate .tapimod. Pack runs only when there are
						// no problems and produces the .tapi, and the .tapimod is deleted in
						// either case. An exception here skips all remaining mods.
						ModCompile.CompileStatus output = ModCompile.Compile(pathSource, pathMod, CompileProgress);
						if (ModCompile.detailBuild)
							Console.WriteLine();
						if (output.problems.Count == 0)
						{
							ModCompile.Pack(pathSource, pathMod, pathLocal, PackProgress);
							Console.WriteLine();
						}
						pathMod.Delete();

						if (output.problems.Count == 0)
							Console.WriteLine("Done.");
						else
						{
							Console.WriteLine("Failed to build " + mod + ".");
							successes--;
						}
						disp.BeginInvoke(new Action(() =>
						{
							// modNow is incremented inside the queued action, so it runs on the UI
							// thread in queue order. For example, finishing the 2nd of 4 mods sets
							// the bar to 50%.
							PbTotal.Value = PbTotal.Minimum + (PbTotal.Maximum - PbTotal.Minimum) * (1f * ++modNow / order.Count);
						}), System.Windows.Threading.DispatcherPriority.Normal, new object[0]);
					}
					Console.WriteLine();
					Console.WriteLine("========================================");
					Console.WriteLine();
					Console.WriteLine("Built " + successes + " mod" + (successes == 1 ? "" : "s") + ".");
				}
				catch (Exception ex)
				{
					Console.WriteLine();
					Console.WriteLine("========================================");
					Console.WriteLine();
					Console.WriteLine(ex);
				}
				// This reset is queued whether the build succeeded or threw, so the mod panel is
				// always re-enabled.
				disp.BeginInvoke(new Action(() =>
				{
					this.TbLogs.ScrollToEnd();
					this.PbTotal.Value = PbTotal.Minimum;
					this.PbTask.Value = PbTask.Minimum;
					this.PbTotal.Visibility = this.PbTask.Visibility = Visibility.Hidden;
					DpanelMods.IsEnabled = true;
				}), System.Windows.Threading.DispatcherPriority.Normal, new object[0]);
				Console.SetOut(consoleOut);
			}).Start();
		}

		private void BtnRefresh_Click(object sender, RoutedEventArgs e)
		{
			// The list is cleared and rebuilt the same way as in the constructor, which drops any
			// current selection.
			ListMods.Items.Clear();
			FPath path = Main.SavePath;
			if (!path.Exists)
				path.CreateDirectory();
			path = path.Combine("Mods");
			if (!path.Exists)
				path.CreateDirectory();
			path = path.Combine("Sources");
			if (!path.Exists)
				path.CreateDirectory();
			foreach (FPath file in path.Directories)
			{
				CheckBox cb = new CheckBox();
				cb.HorizontalAlignment = HorizontalAlignment.Stretch;
				cb.Content = file.FileName;
				ListBoxItem item = new ListBoxItem();
				item.Content = cb;
				cb.Checked += cb_Checked;
				cb.Unchecked += cb_Unchecked;
				item.MouseDoubleClick += cb_MouseDoubleClick;
				ListMods.Items.Add(item);
			}
			ResetTbLogs();
		}
	}
}
