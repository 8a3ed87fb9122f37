/*
 * The window's repair button deletes the shared TextConv folder under Common Files and removes the
 * "Text Converters" value from two Shared Tools keys under HKEY_LOCAL_MACHINE. A progress bar
 * moves 0, 50, 100 and a label reports the state. Hyperlink clicks open the link's address as a
 * new process. Access, I/O and security errors show their message in the label; other exceptions
 * propagate.
 */
using System;
using System.Windows;
using System.Windows.Navigation;
using System.Diagnostics;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Windows.Controls.Primitives;
using System.IO;
using System.Windows.Controls;

namespace WPS32
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            // Marking the event handled keeps the hyperlink from also navigating by itself.
            e.Handled = true;
        }

        private void btnRepair_Click(object sender, RoutedEventArgs e)
        {
            lblRepair.Content = "正在修复..";
            probRepair.Value = 0;

            try
            {
                //repair files directory
                string converts_path = @"C:\Program Files\Common Files\Microsoft Shared\TextConv";
                DirectoryInfo converts_dir = new DirectoryInfo(converts_path);
                // Deleting a missing directory would throw, and that error would be reported as a
                // failed repair. The true argument removes all contents.
                if (Directory.Exists(converts_path))
                    converts_dir.Delete(true);
                probRepair.Value = 50;

                //repair registry
                RegistryKey HKLM = Registry.LocalMachine;
                // OpenSubKey returns null for a missing key, so the loop skips nulls.
                RegistryKey shared_tools = HKLM.OpenSubKey(@"SOFTWARE\Microsoft\Shared Tools", true);
                RegistryKey shared_tools_location = HKLM.OpenSubKey(@"SOFTWARE\Microsoft\Shared Tools Location", true);

                List<RegistryKey> keys = new List<RegistryKey>();
                keys.Add(shared_tools);
                keys.Add(shared_tools_location);
                foreach (RegistryKey key in keys)
                {
                    if (key == null)
                        continue;
                    // DeleteValue throws ArgumentException on a missing value, which the catch
                    // below does not cover.
                    if (key.GetValue("Text Converters") != null)
                        key.DeleteValue("Text Converters");
                }
                if (shared_tools != null)
                    shared_tools.Close();
                if (shared_tools_location != null)
                    shared_tools_location.Close();
                probRepair.Value = 100;
                lblRepair.Content = "修复完毕..";
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is IOException || ex is System.Security.SecurityException)
            {
                // The progress bar stays at its last value, e.g. 50 if the registry step failed.
                lblRepair.Content = "修复失败: " + ex.Message;
            }
        }
    }
}
