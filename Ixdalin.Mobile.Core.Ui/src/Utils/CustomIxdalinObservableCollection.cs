using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Ixdalin.Mobile.Core.Ui.Utils;

/// <summary>
///  Observable list built on the CustomCollection hooks: every change raises CollectionChanged and the Count and indexer property changes.
///  ReplaceWith and RemoveItems change many items at once and raise a single Reset.
/// </summary>
public class CustomIxdalinObservableCollection<T> : CustomCollection<T>, INotifyCollectionChanged, INotifyPropertyChanged
{
	private const string CountName = nameof(Count);
	private const string IndexerName = "Item[]";

	public event NotifyCollectionChangedEventHandler CollectionChanged;

	public event PropertyChangedEventHandler PropertyChanged;

	/// <summary>
	/// Clears the list and fills it with the given items.
	/// </summary>
	public void ReplaceWith(IEnumerable<T> items)
	{
		this.Items.Clear();
		foreach (var item in items)
		{
			this.Items.Add(item);
		}

		this.OnReset();
	}

	/// <summary>
	/// Removes the first occurrence of each given item; items not in the list are skipped.
	/// </summary>
	public void RemoveItems(IEnumerable<T> items)
	{
		foreach (var item in items)
		{
			this.Items.Remove(item);
		}

		this.OnReset();
	}

	protected override void ClearItems()
	{
		base.ClearItems();
		this.OnReset();
	}

	protected override void InsertItem(int index, T item)
	{
		base.InsertItem(index, item);
		this.OnCountChanged();
		this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
	}

	protected override void RemoveItem(int index)
	{
		var removedItem = this.Items[index];
		base.RemoveItem(index);
		this.OnCountChanged();
		this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedItem, index));
	}

	protected override void SetItem(int index, T item)
	{
		var oldItem = this.Items[index];
		base.SetItem(index, item);
		this.OnPropertyChanged(IndexerName);
		this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, oldItem, index));
	}

	protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		=> this.CollectionChanged?.Invoke(this, e);

	protected virtual void OnPropertyChanged(string propertyName)
		=> this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

	private void OnCountChanged()
	{
		this.OnPropertyChanged(CountName);
		this.OnPropertyChanged(IndexerName);
	}

	private void OnReset()
	{
		this.OnCountChanged();
		this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
	}
}
