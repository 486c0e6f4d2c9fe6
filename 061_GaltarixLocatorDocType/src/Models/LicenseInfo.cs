/*
 * Keeps a license's fixed id and name with a status that can change, raising PropertyChanged only
 * when the status gets a different value so bound listeners can refresh.
 */
using System.ComponentModel;

namespace Galtarix.Locator.DocType.Models;

public class LicenseInfo : INotifyPropertyChanged {
	public LicenseInfo(int id, string name) {
		Id = id;
		Name = name;
	}

	public event PropertyChangedEventHandler PropertyChanged;

	public int Id { get; }
	public string Name { get; }

	private LicenseStatus _status;

	public LicenseStatus Status {
		get => _status;
		set {
			// Setting the same status again returns early, so listeners get no redundant
			// notification.
			if (value == _status) {
				return;
			}
			_status = value;
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Status"));
		}
	}

	public override string ToString() {
		// Id 7 gives "7: <name>, <status name>".
		return string.Format("{0}: {1}, {2}", Id, Name, Status.ToString());
	}
}
