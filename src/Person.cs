/*
 * Row type for SQLite4Unity3d: Id is an auto-incremented primary key, and ToString prints all four
 * columns on one line.
 */
using SQLite4Unity3d;

//Table in data base
public class Person  {
	public Person() {
	}
	[PrimaryKey, AutoIncrement]
	public int Id { get; set; }
	public string Name { get; set; }
	public string Surname { get; set; }
	public int Age { get; set; }
	public override string ToString() {
		return string.Format("[Person: Id={0}, Name={1},  Surname={2}, Age={3}]", Id, Name, Surname, Age);
	}
}
