// The Android host's part: starts the app on the stand-in device (Android.Runtime.AndroidDevice) with its UI thread,
// and drives it as a user would: read the screen, tap, type, drag a list row, press a key or back, deliver an
// activity's result.
using System;
using System.Collections.Generic;

using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ModernHttpClient;

namespace AndroidHost
{
    /// <summary>The app running on the device; one per process (the device is process-wide).</summary>
    public sealed class Device
    {
        static readonly List<Exception> errors = new List<Exception>();

        Device()
        {
        }

        /// <summary>Exceptions thrown on the UI thread and not caught by the app, oldest first.</summary>
        public IReadOnlyList<Exception> Errors
        {
            get
            {
                lock (errors)
                    return errors.ToList();
            }
        }

        public Activity TopActivity => AndroidDevice.TopActivity;

        /// <summary>
        /// Starts the app: the device folder holds its files (and its database), the Application is created once per
        /// process, and the MainLauncher activity starts (with the link as its intent's data, as a deep link does).
        /// </summary>
        public static Device Start(string deviceFolder, string link = null, Assembly app = null)
        {
            Directory.CreateDirectory(deviceFolder);
            AndroidDevice.DeviceFolder = deviceFolder;
            AndroidDevice.AppAssembly = app ?? Assembly.Load("FenveTro.Android");
            FenveTro.MVVM.Database.DatabaseService.DatabaseFolder = AndroidDevice.Folder("files").AbsolutePath;
            if (Looper.MainLooper.Thread == null)
                Looper.MainLooper.UnhandledException += e =>
                {
                    lock (errors)
                        errors.Add(e);
                };
            Looper.MainLooper.Start();
            Looper.MainLooper.Invoke(() =>
            {
                var launcher = AndroidDevice.LauncherActivity ?? throw new InvalidOperationException("The app has no activity with MainLauncher = true.");
                var context = Application.Context ?? AndroidDevice.CreateApplication();
                var intent = new Intent(context, launcher).SetAction(Intent.ActionMain).AddCategory(Intent.CategoryLauncher);
                if (link != null)
                    intent.SetAction(Intent.ActionView).SetData(Android.Net.Uri.Parse(link));
                context.StartActivity(intent);
                return 0;
            });
            var device = new Device();
            device.WaitIdle();
            return device;
        }

        /// <summary>Ends this run of the app (its activities finish); the next Start launches it again.</summary>
        public void Stop() => AndroidDevice.Reset();

        /// <summary>
        /// Waits until the UI thread has nothing queued and no HTTP request is in flight for 150 ms; false when that
        /// did not happen within the timeout (30 s by default).
        /// </summary>
        public bool WaitIdle(TimeSpan? timeout = null)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            var quietSince = TimeSpan.MinValue;
            while (clock.Elapsed < (timeout ?? TimeSpan.FromSeconds(30)))
            {
                if (!Looper.MainLooper.IsIdle || NativeMessageHandler.InFlight > 0)
                    quietSince = TimeSpan.MinValue;
                else if (quietSince == TimeSpan.MinValue)
                    quietSince = clock.Elapsed;
                else if (clock.Elapsed - quietSince >= TimeSpan.FromMilliseconds(150))
                    return true;
                Thread.Sleep(10);
            }
            return false;
        }

        /// <summary>
        /// The screen as text: the top activity and its fragments, its visible views depth-first (id, type, state), its
        /// shown dialogs and menus, then toasts, opened URLs and errors new since the last call.
        /// </summary>
        public string Screen() => Looper.MainLooper.Invoke(() =>
        {
            var text = new StringBuilder();
            var top = AndroidDevice.TopActivity;
            text.AppendLine("== " + (top == null ? "(no activity)" : top.GetType().Name));
            if (top is AndroidX.Fragment.App.FragmentActivity host && host.SupportFragmentManager.Fragments.Count > 0)
                text.AppendLine("fragments: " + string.Join(", ", host.SupportFragmentManager.Fragments.Select(f => f.GetType().Name)));
            if (top != null)
                Describe(top.Window.DecorView, text, 1);
            foreach (var shown in AndroidDevice.Dialogs)
                DescribeDialog(shown, text);
            foreach (var toast in AndroidDevice.TakeToasts())
                text.AppendLine("toast: " + toast);
            if (AndroidDevice.PendingResult is var (_, code, waiting))
                text.AppendLine($"waiting for a result ({code}): {waiting.Action} {waiting.Type}".TrimEnd());
            foreach (var url in AndroidDevice.TakeOpened())
                text.AppendLine("opened: " + url);
            lock (errors)
            {
                foreach (var error in errors)
                    text.AppendLine("error: " + error.GetType().Name + ": " + error.Message);
                errors.Clear();
            }
            return text.ToString();
        });

        static void DescribeDialog(Java.Lang.Object shown, StringBuilder text)
        {
            if (shown is PopupMenu menu)
            {
                text.AppendLine("-- menu: " + string.Join(" | ", Enumerable.Range(0, menu.Menu.Size()).Select(i => menu.Menu.GetItem(i).TitleFormatted)));
                return;
            }
            var dialog = (Dialog)shown;
            text.AppendLine("-- dialog" + (dialog.Title != null ? " \"" + dialog.Title + "\"" : ""));
            if (dialog is AlertDialog alert && alert.Message != null)
                text.AppendLine("   " + alert.Message);
            if (dialog is DatePickerDialog picker)
                text.AppendLine("   date " + picker.Date.ToString("yyyy-MM-dd"));
            Describe(dialog.Window.DecorView, text, 2);
            if (dialog is AlertDialog { Items: not null } list)
                text.AppendLine("   items: " + string.Join(" | ", list.Items.Select(Words)));
            if (dialog is AlertDialog withButtons && withButtons.Buttons.Count > 0)
                text.AppendLine("   buttons: " + string.Join(" ", withButtons.Buttons.OrderBy(b => -b.Key).Select(b => "[" + b.Value + "]")));
        }

        static void Describe(View view, StringBuilder text, int depth)
        {
            if (view.Visibility != ViewStates.Visible)
                return;
            var line = Line(view);
            if (line != null)
                text.Append(' ', depth * 2).AppendLine(line);
            if (view is not ViewGroup group)
                return;
            bool rows = view is AdapterView || view is AndroidX.RecyclerView.Widget.RecyclerView;
            for (int i = 0; i < group.ChildCount; i++)
            {
                if (rows)
                    text.Append(' ', (depth + 1) * 2).AppendLine("[" + i + "]");
                Describe(group.GetChildAt(i), text, depth + (line != null ? 1 : 0) + (rows ? 1 : 0));
            }
        }

        /// <summary>"id Type state" for a view that shows something or can be tapped or typed into; null otherwise.</summary>
        static string Line(View view)
        {
            var id = view.Id > 0 ? AndroidDevice.ResourceName(view.Id, "id") : null;
            var state = view switch
            {
                CompoundButton c => $"[{(c.Checked ? "x" : " ")}] \"{c.Text}\"",
                EditText e => $"\"{e.Text}\"" + (e.Text.Length == 0 && e.Hint != null ? $" (hint \"{e.Hint}\")" : ""),
                TextView t => t.Text.Length > 0 ? $"\"{t.Text}\"" : "",
                ImageView i => Image(i.Drawable),
                ProgressBar p => $"{p.Progress}/{p.Max}",
                NumberPicker n => "value " + n.Value,
                Android.Webkit.WebView w => w.Loaded != null ? "loaded " + Shorten(w.Loaded) : "",
                VideoView v => v.VideoUri != null ? "video " + v.VideoUri : "",
                OxyPlot.Xamarin.Android.PlotView plot => plot.Model == null ? "" : "chart " + string.Join(" | ", plot.Model.Series.Select(Points)),
                Com.Google.Android.Exoplayer2.UI.PlayerView p => p.Player is Com.Google.Android.Exoplayer2.SimpleExoPlayer { CurrentMediaItem: { } media } player ? (player.IsPlaying ? "playing " : "paused ") + media : "",
                Spinner s => $"{s.ChildCount} items, selected {s.SelectedItemPosition}",
                AdapterView a => a.ChildCount + " rows",
                AndroidX.RecyclerView.Widget.RecyclerView r => r.ChildCount + " rows",
                AndroidX.ViewPager.Widget.ViewPager pager => $"page {pager.CurrentItem}",
                _ => "",
            };
            if (state.Length == 0 && (id == null || view is ViewGroup || !view.HasOnClickListeners() && view is not EditText))
                return null;
            return $"{id ?? "-"} {view.GetType().Name} {state}".TrimEnd() + (view.Enabled ? "" : " (disabled)");
        }

        /// <summary>A chart series' values: the points' y values, or the pie's slice values; "-" for none.</summary>
        static string Points(OxyPlot.Series.Series series)
        {
            var values = series switch
            {
                OxyPlot.Series.DataPointSeries line => line.Points.Select(p => p.Y),
                OxyPlot.Series.PieSeries pie => pie.Slices.Select(s => s.Value),
                _ => Enumerable.Empty<double>(),
            };
            return values.Any() ? string.Join(" ", values.Select(v => v.ToString(System.Globalization.CultureInfo.InvariantCulture))) : "-";
        }

        static string Image(Android.Graphics.Drawables.Drawable drawable) => drawable switch
        {
            null => "",
            _ when drawable.ResourceId != 0 => "image " + (AndroidDevice.ResourceName(drawable.ResourceId, "drawable") ?? AndroidDevice.ResourceName(drawable.ResourceId, "mipmap")),
            Android.Graphics.Drawables.BitmapDrawable b when b.Bitmap != null => $"image {b.Bitmap.Width}x{b.Bitmap.Height}",
            _ => "image",
        };

        static string Shorten(string value)
        {
            value = value.Replace('\n', ' ');
            return value.Length > 80 ? value.Substring(0, 77) + "..." : value;
        }

        /// <summary>
        /// Taps what the target names on the front window (the top dialog or menu, else the activity): a dialog button,
        /// list item or menu item by its text; "id" a view by id name (or by its text, or a link's text); "id N" row N of a list,
        /// recycler view or spinner, page N of a pager, or else the view number N (from 0) with that id (a row's button).
        /// </summary>
        public void Tap(string target)
        {
            Act(() =>
            {
                var parts = target.Trim().Split(' ');
                int? row = parts.Length > 1 && int.TryParse(parts[^1], out var n) ? n : null;
                var name = row == null ? target.Trim() : string.Join(" ", parts[..^1]);
                var front = AndroidDevice.Dialogs.LastOrDefault();
                if (front is PopupMenu menu)
                {
                    var index = Enumerable.Range(0, menu.Menu.Size()).FirstOrDefault(i => Same(menu.Menu.GetItem(i).TitleFormatted?.ToString(), target), -1);
                    return index >= 0 ? () => menu.ClickItem(index) : throw new InvalidOperationException($"No menu item '{target}'.");
                }
                if (front is AlertDialog alert)
                {
                    var button = alert.Buttons.FirstOrDefault(b => Same(b.Value, target));
                    if (button.Value != null)
                        return () => alert.ClickButton(button.Key);
                    var item = Array.FindIndex(alert.Items ?? Array.Empty<string>(), i => Same(i, target));
                    if (item >= 0)
                        return () => alert.ClickItem(item);
                }
                var window = front is Dialog dialog ? dialog.Window : AndroidDevice.TopActivity?.Window;
                var view = Find(window?.DecorView, name);
                if (view == null && Link(window?.DecorView, name) is var (link, linkView))
                    return () => link.OnClick(linkView);
                if (view == null)
                    throw new InvalidOperationException($"No view '{name}' on the screen.");
                if (row != null && view is not (AdapterView or AndroidX.RecyclerView.Widget.RecyclerView or AndroidX.ViewPager.Widget.ViewPager))
                {
                    view = Visible(window.DecorView).Where(v => v.Id == view.Id).ElementAtOrDefault(row.Value) ?? throw new InvalidOperationException($"No '{name}' number {row}.");
                    row = null;
                }
                if (!view.Enabled)
                    throw new InvalidOperationException($"'{name}' is disabled.");
                // A touch goes to the view or, when it takes no clicks (a label, an image), to the nearest ancestor that does.
                var touched = view;
                while (!touched.HasOnClickListeners() && touched is not Button && touched is not EditText && touched.Parent is View parent)
                    touched = parent;
                touched = touched.HasOnClickListeners() ? touched : view;
                return row == null ? () => touched.PerformClick() : TapRow(view, row.Value);
            });
        }

        /// <summary>
        /// Runs a command on the UI thread: the choose step finds what to act on (a host error if nothing), the action
        /// it returns is the user's act; an exception from the app's code there is recorded as the app's error (Android
        /// would crash). Then waits for idle.
        /// </summary>
        void Act(Func<Action> choose)
        {
            var action = Looper.MainLooper.Invoke(choose);
            Looper.MainLooper.Invoke(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    lock (errors)
                        errors.Add(e);
                }
                return 0;
            });
            WaitIdle();
        }

        static Action TapRow(View view, int row) => view switch
        {
            Spinner spinner => () => spinner.SetSelection(row),
            AdapterView list => () => list.PerformItemClick(list.GetChildAt(row), row, list.RawAdapter.GetItemId(row)),
            AndroidX.RecyclerView.Widget.RecyclerView recycler => recycler.GetChildAt(row) is View item ? () => item.PerformClick() : throw new InvalidOperationException($"No row {row}."),
            AndroidX.ViewPager.Widget.ViewPager pager => () => pager.SetCurrentItem(row),
            _ => throw new InvalidOperationException($"{view.GetType().Name} has no rows."),
        };

        /// <summary>
        /// Types into the view with the id name: a text field's text, a search query, a picker's or seek bar's number;
        /// "date" sets the date of a date picker dialog (yyyy-MM-dd).
        /// </summary>
        public void Type(string idName, string text) => Act(() =>
        {
            if (idName == "date" && AndroidDevice.Dialogs.LastOrDefault() is DatePickerDialog datePicker)
                return () => datePicker.Date = DateTime.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
            var window = FrontWindow();
            return Find(window?.DecorView, idName) switch
            {
                TextView field => () =>
                {
                    field.RequestFocus();
                    field.Text = text;
                },
                SearchView search => () => search.SetQuery(text),
                NumberPicker picker => () => picker.Value = int.Parse(text),
                SeekBar seekBar => () => seekBar.Drag(int.Parse(text)),
                _ => throw new InvalidOperationException($"No field '{idName}' to type into on the screen."),
            };
        });

        /// <summary>Drags row FROM of the list with the id name onto row TO: press, move, lift.</summary>
        public void Drag(string idName, int from, int to) => Act(() =>
        {
            var window = FrontWindow();
            if (Find(window?.DecorView, idName) is not AdapterView list || list.GetChildAt(from) is not View start || list.GetChildAt(to) is not View end)
                throw new InvalidOperationException($"No list '{idName}' with rows {from} and {to} on the screen.");
            float startY = (start.Top + start.Bottom) / 2f, endY = (end.Top + end.Bottom) / 2f;
            return () =>
            {
                list.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, 0, startY));
                list.DispatchTouchEvent(new MotionEvent(MotionEventActions.Move, 0, endY));
                list.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 0, endY));
            };
        });

        /// <summary>The keyboard's Done / Enter key on the field with the id name (EditorAction, then KeyPress).</summary>
        public void Enter(string idName) => Act(() =>
        {
            var window = FrontWindow();
            if (Find(window?.DecorView, idName) is not TextView field)
                throw new InvalidOperationException($"No text field '{idName}' on the screen.");
            return () =>
            {
                field.OnEditorAction(Android.Views.InputMethods.ImeAction.Done);
                field.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, Keycode.Enter));
            };
        });

        /// <summary>A key press (down, then up) on the view with the id name, through its DispatchKeyEvent (a keypad or remote's key).</summary>
        public void Key(string idName, Keycode code) => Act(() =>
        {
            var view = Find(FrontWindow()?.DecorView, idName) ?? throw new InvalidOperationException($"No view '{idName}' on the screen.");
            return () =>
            {
                view.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, code));
                view.DispatchKeyEvent(new KeyEvent(KeyEventActions.Up, code));
            };
        });

        /// <summary>The back key: cancels the front dialog or menu, else goes to the top activity.</summary>
        public void Back() => Act(() => AndroidDevice.Dialogs.LastOrDefault() switch
        {
            PopupMenu menu => menu.Dismiss,
            Dialog dialog => () =>
            {
                if (dialog.Cancelable)
                    dialog.Cancel();
            },
            _ => () => AndroidDevice.TopActivity?.OnBackPressed(),
        });

        /// <summary>Answers the activity waiting for an outside result (a picker) with the file as picked.</summary>
        public void DeliverPickedFile(string path) =>
            DeliverResult(Result.Ok, new Intent().SetData(Android.Net.Uri.FromFile(new Java.IO.File(path))));

        public void DeliverResult(Result resultCode, Intent data) => Act(() => AndroidDevice.PendingResult != null
            ? () => AndroidDevice.DeliverResult(resultCode, data)
            : throw new InvalidOperationException("No activity is waiting for a result."));

        /// <summary>The front window: the top dialog's, else the top activity's.</summary>
        static Window FrontWindow() => AndroidDevice.Dialogs.LastOrDefault() is Dialog dialog ? dialog.Window : AndroidDevice.TopActivity?.Window;

        /// <summary>The visible view with the id name, else the visible view showing the text.</summary>
        static View Find(View root, string name)
        {
            if (root == null)
                return null;
            int id = AndroidDevice.ResourceId(name, "id");
            return Visible(root).FirstOrDefault(v => id != 0 && v.Id == id)
                ?? Visible(root).FirstOrDefault(v => v is TextView t && Same(t.Text, name));
        }

        /// <summary>The clickable span (a link in a text) whose text is the name, with its view; null when none.</summary>
        static (Android.Text.Style.ClickableSpan, TextView)? Link(View root, string name)
        {
            foreach (var text in root == null ? Enumerable.Empty<TextView>() : Visible(root).OfType<TextView>())
                if (text.TextFormatted is Android.Text.SpannableString spanned)
                    foreach (var (span, start, end) in spanned.Spans)
                        if (span is Android.Text.Style.ClickableSpan link && Same(text.Text[start..end], name))
                            return (link, text);
            return null;
        }

        static IEnumerable<View> Visible(View view)
        {
            if (view.Visibility != ViewStates.Visible)
                yield break;
            yield return view;
            if (view is ViewGroup group)
                for (int i = 0; i < group.ChildCount; i++)
                    foreach (var child in Visible(group.GetChildAt(i)))
                        yield return child;
        }

        /// <summary>The same text, ignoring case and how the words are spaced or broken over lines.</summary>
        static bool Same(string a, string b) => string.Equals(Words(a), Words(b), StringComparison.OrdinalIgnoreCase);

        static string Words(string text) => text == null ? null : string.Join(" ", text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
    }
}
