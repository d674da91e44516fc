using System.Collections;
using System.Collections.Generic;

//!@ 한개의 key에 여러개의 엔트리를 가질 수 있는 맵을 구현하기 위한 클래스
public class MultiMap<Key, Value>
{
	private int _count;
	private Dictionary<Key, List<Value>> _dictionary = new Dictionary<Key, List<Value>>();

	public MultiMap()
	{
		
	}


	//!@ 엔트리를 추가합니다.
	public void Add(Key key, Value value)
	{
		List<Value> storage;
		if (_dictionary.TryGetValue(key, out storage))
		{
			storage.Add(value);
		}
		else
		{
			//! Dictionary내에 새로운 Key-List로 설정해준다.
			storage = new List<Value>();
			storage.Add(value);
			_dictionary[key] = storage;
		}
		// Counts every value added, not keys.
		_count++;		
	}

	//!@ 맵에 저장된 모든 키를 얻어옵니다.
	public IEnumerable<Key> Keys
	{
		get
		{
			return _dictionary.Keys;
		}
	}

	//!@ 해당 키에 속해있는 값들을 얻어옵니다.
	public List<Value> this[Key key]
	{
		get
		{
			// Reading a missing key stores an empty list, so it then appears in Keys. Adding to
			// the returned list does not change Count.
			List<Value> storage = null;
			if (_dictionary.TryGetValue(key, out storage) == false)
			{
				//!@ 만약 Dictionary내에 해당 정보가 없다면 빈 List생성
				storage = new List<Value>();
				_dictionary[key] = storage;
			}

			return storage;
		}
	}

	//!@ 저장된 전체 엔트리의 수를 얻어옵니다.
	public int Count
	{
		get
		{
			return _count;
		}
	}

    public void Clear()
    {
        _dictionary.Clear();
        _count = 0;
    }
};
