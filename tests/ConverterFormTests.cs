/*
 * Tests drive Converter_Form from outside by reading its private fields and calling its private
 * handlers through reflection. A UI timer closes each message box the form opens and records its
 * text. A Board child process provides a serial port with chosen replies. Output swaps standard
 * output for a temporary file so the tests can read what helper programs print. Each test
 * constructs a fresh instance, which sets the working directory and starts the timer before any
 * form is opened.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using SerialCom;
using Xunit;

// Each test drives Converter_Form as Program creates it, in src/bin where `make build` lays out
// capture/, against the board stand-in stubs/board.py.
public class ConverterFormTests : IDisposable
{
    /// <summary>
    /// Climbs four directories from the test binary's directory to the repository root, from which
    /// src/bin and stubs/board.py are reached.
    /// </summary>
    static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

    // The texts of the message boxes that a test's form shows; each box is closed as it opens.
    readonly List<string> messages = new List<string>();
    /// <summary>
    /// A Windows Forms timer ticks only while the UI thread pumps messages, which a modal message
    /// box does, so boxes are closed while the click that raised them is still running.
    /// </summary>
    readonly System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 100 };

    public ConverterFormTests()
    {
        // Relative paths then resolve under src/bin, where capture/ is laid out.
        Directory.SetCurrentDirectory(Path.Combine(Root, "src/bin"));
        answer.Tick += (sender, e) =>
        {
            // ToList copies the matching boxes first, because closing a box removes it from
            // OpenForms and would change the collection during enumeration.
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
            {
                messages.Add((string)box.GetType().GetField("msgbox_text", Private).GetValue(box));
                box.Close();
            }
        };
        answer.Start();
    }

    public void Dispose()
    {
        // Stops the timer so that it no longer closes boxes or records messages after the test
        // ends.
        answer.Dispose();
    }

    [Fact]
    public void Start_ShowsTheWindowAndSelectsTheFirstPort()
    {
        using (var form = Open())
        {
            Assert.Equal("UVC V1.3", form.Text);
            Assert.NotNull(new ComponentResourceManager(typeof(Converter_Form)).GetObject("$this.Icon"));
            // The port list must match the system's ports exactly, in the same order.
            Assert.Equal(SerialPort.GetPortNames(), Field<ComboBox>(form, "ComSel").Items.Cast<string>());
            Assert.Equal(0, Field<ComboBox>(form, "ComSel").SelectedIndex);
        }
    }

    [Fact]
    public void PortDetection_FollowsPluggedAndUnpluggedPorts()
    {
        using (var form = Open())
        {
            var comSel = Field<ComboBox>(form, "ComSel");
            string port;
            using (var board = new Board(0x13, 0x21))
            {
                port = board.Port;
                // Waits up to five seconds for the new port to appear, so the form must notice it
                // while messages are pumped.
                Pump(() => comSel.Items.Contains(port));
                Assert.Equal(SerialPort.GetPortNames(), comSel.Items.Cast<string>());
                // Selecting the board's port before it vanishes checks that the selection falls
                // back to index 0 once it is gone.
                comSel.SelectedItem = port;
            }
            Pump(() => !comSel.Items.Contains(port));
            Assert.Equal(SerialPort.GetPortNames(), comSel.Items.Cast<string>());
            Assert.Equal(0, comSel.SelectedIndex);
        }
    }

    [Fact]
    public void Read_ResetsTwiceAndShowsBothVersions()
    {
        using (var board = new Board(0x13, 0x21))
        using (var form = Open(board))
        {
            // Two lines are awaited because the read resets twice.
            var lines = Output(() => Field<Button>(form, "button_read").PerformClick(), 2);

            Assert.Empty(messages);
            Assert.Equal(2, lines.Count(line => line.StartsWith("reset NUC.bat stand-in")));
            // Each reply byte is shown as two digits, so 0x13 becomes v.1.3 and 0x21 becomes
            // v.2.1.
            Assert.Equal("Firmware Version(Capture): v.1.3", Field<Label>(form, "label_EJ511").Text);
            Assert.Equal("Firmware Version(Main): v.2.1", Field<Label>(form, "label_main").Text);
            Assert.False(Field<SerialPort>(form, "MySerialPort").IsOpen);
        }
    }

    [Theory]
    [InlineData(0x00, 0x21)]
    [InlineData(0x13, 0x00)]
    [InlineData(0x13, -1)]   // the main controller gives no answer
    public void Read_ZeroReply_SaysNotReadyAndKeepsCaptions(int capture, int main)
    {
        using (var board = new Board(capture, main))
        using (var form = Open(board))
        {
            Field<Button>(form, "button_read").PerformClick();

            Assert.Equal(new[] { "Device is not ready." }, messages);
            Assert.Equal("Firmware Version(Capture):", Field<Label>(form, "label_EJ511").Text);
            Assert.Equal("Firmware Version(Main):", Field<Label>(form, "label_main").Text);

            // Connecting to a device that is not ready leaves the form disconnected.
            Invoke(form, "open_button_Click");
            AssertDisconnected(form);
        }
    }

    [Fact]
    public void Read_WithoutAPortOrWithAPortGone_SaysSo()
    {
        // Not in a using block, because the port must vanish mid-test while the form still has it
        // selected.
        Board board = new Board(0x13, 0x21);
        using (var form = Open(board))
        {
            var read = Field<Button>(form, "button_read");
            board.Dispose();
            read.PerformClick();
            // With no items left there is no port to use, which gives the second message; the
            // order of the expected messages depends on this order of steps.
            Field<ComboBox>(form, "ComSel").Items.Clear();
            read.PerformClick();

            Assert.Equal(new[] { board.Port + " open failed.", "No com port, re-plug again." }, messages);
        }
    }

    [Fact]
    public void ConnectThenDisconnect()
    {
        using (var board = new Board(0x13, 0x21))
        using (var form = Open(board))
        {
            Connect(form);
            Assert.Equal("Firmware Version(Main): v.2.1", Field<Label>(form, "label_main").Text);

            Invoke(form, "open_button_Click");
            AssertDisconnected(form);
        }
    }

    [Fact]
    public void Closing_ReleasesThePort()
    {
        using (var board = new Board(0x13, 0x21))
        {
            var form = Open(board);
            Connect(form);
            bool? openAfterClosed = null;
            // Reads the port state inside the event, while the form still exists; if the event
            // never runs, the value stays null and the check fails.
            form.FormClosed += (sender, e) => openAfterClosed = Field<SerialPort>(form, "MySerialPort").IsOpen;
            form.Close();
            Assert.False(openAfterClosed);
        }
    }

    [Fact]
    public void MainUpdated_DisconnectsAndCallsTheUpdater()
    {
        using (var board = new Board(0x13, 0x21))
        using (var form = Open(board))
        {
            Connect(form);
            var lines = Output(() => Field<Button>(form, "button_FWMain").PerformClick(), 1);

            AssertDisconnected(form);
            Assert.Contains(lines, line => line.StartsWith("NuvoISP.dll stand-in: ShowNUCUpdated"));
        }
    }

    [Fact]
    public void CaptureUpdated_StartsTheBurnScript()
    {
        using (var form = Open())
        {
            var lines = Output(() => Field<Button>(form, "BN_CAP").PerformClick(), 1);

            Assert.Contains(lines, line => line.StartsWith("01.Burn_HW_FW_DESC.bat stand-in"));
        }
    }

    void Connect(Converter_Form form)
    {
        Invoke(form, "open_button_Click");
        Assert.Empty(messages);
        Assert.True(form.UartIsOpen);
        Assert.True(Field<SerialPort>(form, "MySerialPort").IsOpen);
        Assert.False(Field<ComboBox>(form, "ComSel").Enabled);
        // The shown image is identified by its corner pixel, since each resource image has a
        // distinct colour.
        Assert.Equal(Pixel("Close"), ((Bitmap)Field<PictureBox>(form, "open_button").Image).GetPixel(0, 0));
    }

    static void AssertDisconnected(Converter_Form form)
    {
        Assert.False(form.UartIsOpen);
        Assert.False(Field<SerialPort>(form, "MySerialPort").IsOpen);
        Assert.True(Field<ComboBox>(form, "ComSel").Enabled);
        Assert.Equal(Pixel("Open"), ((Bitmap)Field<PictureBox>(form, "open_button").Image).GetPixel(0, 0));
    }

    // A pixel of one of the form's images, which are plain placeholders of different colours.
    static Color Pixel(string image)
    {
        var resources = typeof(Converter_Form).Assembly.GetType("SerialCom.Properties.Resources");
        // Resources is internal, so its image property is read as a non-public static property.
        return ((Bitmap)resources.GetProperty(image, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).GetPixel(0, 0);
    }

    static Converter_Form Open(Board board = null)
    {
        var form = new Converter_Form();
        form.Show();
        if (board != null)
        {
            Field<ComboBox>(form, "ComSel").SelectedItem = board.Port;
        }
        return form;
    }

    static T Field<T>(Converter_Form form, string name)
    {
        // A misspelt name makes GetField return null, and GetValue on it throws
        // NullReferenceException.
        return (T)typeof(Converter_Form).GetField(name, Private).GetValue(form);
    }

    static void Invoke(Converter_Form form, string method)
    {
        // Calls the handler with the (sender, EventArgs) arguments an event would pass, but with a
        // null sender.
        typeof(Converter_Form).GetMethod(method, Private).Invoke(form, new object[] { null, EventArgs.Empty });
    }

    static void Pump(Func<bool> until)
    {
        // Checks the condition before each wait; at most 100 rounds of 50 ms, and on timeout it
        // returns quietly so the caller's next assertion reports the failure.
        for (int waited = 0; !until() && waited < 5000; waited += 50)
        {
            Application.DoEvents();
            Thread.Sleep(50);
        }
    }

    /// <summary>
    /// These libc calls work on descriptor 1 itself, so output from child processes that inherit it
    /// is captured as well.
    /// </summary>
    [DllImport("libc")] static extern int dup(int fd);
    [DllImport("libc")] static extern int dup2(int fd, int to);
    [DllImport("libc")] static extern int open(string path, int flags, int mode);
    [DllImport("libc")] static extern int close(int fd);
    [DllImport("libc")] static extern int kill(int pid, int signal);

    // Runs the action with standard output, where the stand-ins in capture/ write, going to a
    // file; returns the lines written once count lines have come or five seconds have passed.
    static string[] Output(Action action, int count)
    {
        string path = Path.GetTempFileName();
        // saved keeps a copy of the original standard output so it can be restored afterwards.
        int saved = dup(1), file = open(path, 0x241, 420);   // O_WRONLY | O_CREAT | O_TRUNC, mode 0644
        // Points descriptor 1 at the file; the separate descriptor is then closed because
        // descriptor 1 now holds the file open.
        dup2(file, 1);
        close(file);
        try
        {
            action();
        }
        finally
        {
            // Restoring in finally returns output to its original target even when the action
            // throws.
            dup2(saved, 1);
            close(saved);
        }
        string[] lines = File.ReadAllLines(path);
        // Processes the action starts can write after it returns, so the file is re-read every 50
        // ms for up to five seconds; on timeout the shorter array is returned.
        for (int waited = 0; lines.Length < count && waited < 5000; waited += 50)
        {
            Thread.Sleep(50);
            lines = File.ReadAllLines(path);
        }
        File.Delete(path);
        return lines;
    }

    sealed class Board : IDisposable
    {
        readonly Process process;
        public readonly string Port;

        public Board(int capture, int main)
        {
            // The script is started directly, with both values in decimal, so Board(0x13, 0x21)
            // passes "19 33".
            process = Process.Start(new ProcessStartInfo(Path.Combine(Root, "stubs/board.py"), capture + " " + main)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // Blocks until the script prints its first line, the port name, so the port exists
            // before the constructor returns.
            Port = process.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            // Signal 15 asks the script to end, and waiting for the exit makes sure the port has
            // gone before the test goes on.
            kill(process.Id, 15);
            process.WaitForExit();
        }
    }
}
