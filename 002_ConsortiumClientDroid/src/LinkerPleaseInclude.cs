/*
 * Declares one method per Android widget type or binding interface, and each one subscribes to an
 * event or reads and writes a property of its argument. The handlers reassign values to
 * themselves, toggle or step a value, or build a string that is discarded. The class's effect lies
 * in the members it references rather than in any result. Nothing in it returns data or keeps
 * state.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Input;
using Android.Text;
using Android.Views;
using Android.Widget;

namespace Consortium.Client.Droid
{
    public class LinkerPleaseInclude
    {
        public void Include(Button button)
        {
            // Appending an empty string leaves the button text unchanged while still reading and
            // writing Text.
            button.Click += (s, e) =>
                                {
                                    button.Text = button.Text + "";
                                };
        }

        public void Include(CheckBox checkBox)
        { 
            checkBox.CheckedChange += (sender, args) =>
                                          {
                                              checkBox.Checked = !checkBox.Checked;
                                          };
        }

        public void Include(View view)
        {
            view.Click += (s, e) =>
            {
                view.ContentDescription = view.ContentDescription + "";
            };
            // Visibility, Alpha and Tag are set directly rather than inside a handler, so these
            // assignments run as soon as the method is called. Tag is cleared by casting null to
            // Java.Lang.Object.
            view.Visibility = ViewStates.Gone;
            view.Alpha = 1.0f;
            view.Tag = (Java.Lang.Object)null;
        }

        public void Include(TextView text)
        {
            text.TextChanged += (sender, args) =>
            {
                text.Text = text.Text + "";
            };
            text.Hint = "" + text.Hint;
        }

        public void Include(CompoundButton cb)
        {
            cb.CheckedChange += (sender, args) =>
                                    {
                                        cb.Checked = !cb.Checked;
                                    };
            
        }

        public void Include(SeekBar sb)
        {
            sb.ProgressChanged += (sender, args) =>
                                      {
                                          sb.Progress = sb.Progress +1;
                                      };
            
        }

        public void Include(INotifyCollectionChanged changed)
        {
            changed.CollectionChanged += (s, e) =>
                                             {
                                                 // The formatted string is only stored in a local, so
                                                 // the handler's effect is to read every field of the
                                                 // event arguments.
                                                 var test = string.Format("{0}{1}{2}{3}{4}", e.Action,
                                                                          e.NewItems, e.NewStartingIndex, e.OldItems,
                                                                          e.OldStartingIndex);
                                             };
        }

        public void Include(ICommand command)
        {
            command.CanExecuteChanged += (s, e) =>
                                             {
                                                 // Executes the command with a null parameter only
                                                 // when CanExecute(null) allows it.
                                                 if (command.CanExecute(null))
                                                     command.Execute(null);
                                                 
                                             };
        }

        public void Include(NumberPicker picker)
        {
            
            // This self-assignment, like the one in the ProgressBar method, reads and writes the
            // property without changing its value.
            picker.Value = picker.Value;
            picker.ValueChanged += (sender, e) =>
            {

            };
        }

        public void Include(ProgressBar progress)
        {
            progress.Max = progress.Max;
        }
    }
}
