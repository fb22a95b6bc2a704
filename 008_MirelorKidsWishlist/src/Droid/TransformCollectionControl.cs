/*
 * Keeps one TransformCell per ITransformItem in a dictionary, building cells by reflection from
 * the registered cell type and a layout template read from styled attributes. Assigning Items
 * compares the new list with the current keys. New items get cells, missing ones are removed and
 * disposed, and remaining ones animate to their stored positions and rebind. It tracks one
 * selected cell and, through BringTransformToTop, keeps each item's Order in step with the child
 * stacking, with Order 1 at the front. Clicking the control itself deselects.
 */
using System;
using System.Windows.Input;
using Android.Util;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Android.Views;
using System.Linq;
using System.Collections.Generic;
using Consortium.Client.Droid.Extensions;
using System.Reflection;
using TinyIoC;
using Consortium.Client.Core;
using Mirelor.KidsWishlist.Shared;
using Mirelor.KidsWishlist.Core;


namespace Mirelor.KidsWishlist.Droid
{
  public class TransformCollectionControl : FrameLayout, View.IOnClickListener
  {
    /// <summary>
    /// Read from the first attribute of the CollectionControl styleable, and 0 when it is absent.
    /// </summary>
    int m_cellTemplateId;
    ConstructorInfo m_itemConstructor;
    Dictionary<ITransformItem, TransformCell> m_itemMappings = new Dictionary<ITransformItem, TransformCell>();
    TransformCell m_selected;

    public TransformCollectionControl(Context context) 
      : base(context)
    {
      Initialize(context, null, 0);
    }
    public TransformCollectionControl(Context context, IAttributeSet attrs) 
      : base(context, attrs)
    {
      Initialize(context, attrs, 0);
    }
    public TransformCollectionControl(Context context, IAttributeSet attrs, int defStyle) 
      : base(context, attrs, defStyle)
    {
      Initialize(context, attrs, defStyle);
    }


    public List<ITransformItem> Items {
      // Builds a new list on each read, so the Contains calls in UpdateItems rebuild it for every
      // element tested.
      get { return m_itemMappings.Keys.ToList(); }
      set {
        // Null is ignored, while an empty list removes every existing cell.
        if(value != null)
          UpdateItems(value);
      }
    }
    NLog.Logger m_logger;
    protected NLog.Logger Logger {
      get { 
        if(m_logger == null)
          m_logger  = TinyIoCContainer.Current.Resolve<NLog.Logger>();
        return m_logger;
      }
    }
    public override bool Enabled {
      get { return base.Enabled; }
      set { 
        base.Enabled = value;
        // Passes the enabled state on to every cell.
        foreach(var c in m_itemMappings.Values)
        {
          c.Enabled = value;
        }
      }
    }
    public ICommand CustomAction1 { get; set; }
    public ICommand CustomAction2 { get; set; }
    public ICommand CustomAction3 { get; set; }

    private void Initialize (Context context, IAttributeSet attrs, int defStyle)
    {
      SetOnClickListener (this);
      var a = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.CollectionControl, defStyle, 0);
      m_cellTemplateId = a.GetResourceId(0, 0);
      // Styled attribute arrays must be recycled after use.
      a.Recycle();
      // Sets the default cell type, and a later RegisterCell affects only cells added after it.
      this.RegisterCell<TransformCell>();
    }

    protected override void Dispose(bool disposing)
    {
      if(disposing && m_itemMappings != null)
      {
        while(m_itemMappings.Count > 0)
        {
          // Removes the first key each pass, since RemoveCell changes the dictionary and a foreach
          // over it would throw.
          RemoveCell(m_itemMappings.First().Key);
        }
      }
      base.Dispose(disposing);
    }

    public void RegisterCell<T>() where T : TransformCell
    {
      // Falls back to the base TransformCell constructor when T lacks a (Context, object)
      // constructor.
      m_itemConstructor = GetConstructor(typeof(T));
      if(m_itemConstructor == null)
      {
        m_itemConstructor = GetConstructor(typeof(TransformCell));
      }
    }
    public void DeselectAll()
    {
      if(m_selected != null)
        m_selected.ItemSelected = false;
    }



    private void UpdateItems(List<ITransformItem> items)
    {
      List<ITransformItem> itemsAdded = null;
      List<ITransformItem> itemsToRemove = null;
      List<ITransformItem> itemsRefreshed = null;

      if(m_itemMappings.Count == 0)
      {
        itemsAdded  = items;
      }
      else
      {
        itemsAdded = items.Where((x) => !Items.Contains(x)).ToList();
        itemsToRemove = Items.Where((x) => !items.Contains(x)).ToList();
        // Items already present are kept and refreshed instead of rebuilt.
        itemsRefreshed = items.Where((x) => !itemsAdded.Contains(x)).ToList();
      }
      if(itemsAdded?.Count > 0)
      {
        // Highest Order is added first, and AddView stacks later children on top. Orders 3, 2, 1
        // are added in that sequence, leaving Order 1 frontmost.
        var sorted = itemsAdded.OrderByDescending((arg) => arg.Order);
        foreach(var x in sorted)
        {
          // Dictionary.Add throws ArgumentException if the list holds the same item twice.
          m_itemMappings.Add(x, AddCell(x));
        }
      }
      if(itemsToRemove?.Count > 0)
      {
        foreach(var x in itemsToRemove)
        {
          // Clears the selection reference before the cell is disposed.
          if(m_selected?.BindContext == x)
          {
            m_selected = null;
          }
          RemoveCell(x);
        }
      }
      if(itemsRefreshed?.Count > 0)
      {
        foreach(var x in itemsRefreshed)
        {
          var cell = m_itemMappings[x];
          cell.RefreshTransform(true);
          cell.UpdateBindings();
        }
      }
    }
    TransformCell AddCell(ITransformItem item)
    {
      var cell = m_itemConstructor.Invoke(new object[]{ Context, item}) as TransformCell;
      if(cell != null)
      {
        // Callbacks and commands are wired before Inflate so bindings made during inflation can
        // reach them.
        cell.OnSelectionChanged = OnTransformSelected;
        cell.OnIsTransformingStateChanged = OnIsTransformingChanged;
        cell.CustomCommand1 = CustomAction1;
        cell.CustomCommand2 = CustomAction2;
        cell.CustomCommand3 = CustomAction3;
        cell.Inflate(m_cellTemplateId);
        AddView(cell, new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent));
      }
      return cell; 
    }

    void RemoveCell(ITransformItem item)
    {
      TransformCell cell;
      if(m_itemMappings.TryGetValue(item, out cell))
      {
        if(cell != null)
        {
          RemoveView(cell);
          cell.OnSelectionChanged = null;
          cell.OnIsTransformingStateChanged = null;
          cell.Dispose();
        }
        m_itemMappings.Remove(item);
      }
    }
      

    // pressing with one finger deselects all items
    public void OnClick(View v)
    {
      if(m_selected != null)
      {
        DeselectAll();
      }
    }

    void OnTransformSelected(TransformCell cell)
    {
      if(!cell.ItemSelected)
      {
        // Deselecting another cell leaves the current selection untouched.
        m_selected = m_selected == cell ? null : m_selected;
      }
      else
      {
        m_selected = cell;
        BringTransformToTop(cell);
      }
    }


    // find constructor where the first parameter is context and second is object
    ConstructorInfo GetConstructor(Type t)
    {
      var constructors = t.GetConstructors();
      foreach(var c in constructors)
      {
        var p = c.GetParameters();
        if(!c.ContainsGenericParameters && p.Length == 2
           && p[0].ParameterType == typeof(Context)
          && p[1].ParameterType == typeof(object))
        {
          return c;
        }
      }
      return null;
    }

    void OnIsTransformingChanged(TransformCell cell)
    {
      if(cell.IsItemTransforming)
      {
        DeselectAll();
        // An Order of 1 is already at the front.
        if(cell.TransformItem.Order != 1)
        {
          BringTransformToTop(cell);
        }
      }
    }

    void BringTransformToTop(TransformCell cell)
    {
      BringChildToFront(cell);
      cell.TransformItem.Order = 1;
      // The other cells are renumbered 2, 3 and so on in their current Order, and each loses
      // selection. Because a cell's ItemSelected setter calls OnTransformSelected, this clears
      // m_selected only if it was that cell.
      var others = m_itemMappings.Values.Where((x) => x != cell).OrderBy((arg) => arg.TransformItem.Order);
      var order = 2;
      foreach(var other in others)
      {
        other.ItemSelected = false;
        if(other.TransformItem.Order == 0)
        {
          var otherIndex = IndexOfChild(other);
          // An Order 0 cell is swapped into stack slot ChildCount - order. Example: with 4
          // children, the first one gets order 2 and slot 2, just below the front child at index
          // 3.
          var thisIndex = ChildCount - order;
          var higher = Math.Max(otherIndex, thisIndex);
          var lower = Math.Min(otherIndex, thisIndex);
          var viewHigher = GetChildAt(higher);
          var viewLower = GetChildAt(lower);
          RemoveView(viewHigher);
          AddView(viewHigher, lower);
          RemoveView(viewLower);
          AddView(viewLower, higher);
        }
        other.TransformItem.Order = order++;
      }
    }
  }
}
