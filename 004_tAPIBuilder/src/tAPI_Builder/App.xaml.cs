using System.Windows;
using FluentPath;
using Terraria;

namespace tAPI_Builder
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{
	}
}
