using System.Windows;
using FluentPath;
using Terraria;
using Substrate.Core;

namespace tAPI_Builder
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{
	}
}
