-- Stands in for the TELREBEX client's backend: the PostgreSQL 15 + orafce schema behind stubs/server, with every table and column the client's SQL reads and its REST calls write, and a seed.
-- Loaded fresh into database "freight" by start.sh.  Audit columns everywhere: create_user/create_date/modify_user/modify_date.
SET client_min_messages = warning;
CREATE EXTENSION IF NOT EXISTS orafce;
DO $$ BEGIN EXECUTE format('ALTER DATABASE %I SET search_path = "$user", public, oracle, pg_catalog', current_database()); END $$;
SET search_path = "$user", public, oracle, pg_catalog;

-- Oracle's nlssort(text, 'NLS_SORT=...'): a sort key; SCHINESE_* orders Chinese text by its GBK bytes (pinyin order for common characters).
CREATE OR REPLACE FUNCTION public.nlssort(s text, nls text) RETURNS bytea LANGUAGE plpgsql IMMUTABLE AS $$
BEGIN
  IF s IS NULL THEN RETURN NULL; END IF;
  IF upper(coalesce(nls, '')) LIKE '%SCHINESE%' THEN
    BEGIN RETURN convert_to(s, 'GBK'); EXCEPTION WHEN OTHERS THEN RETURN convert_to(s, 'UTF8'); END;
  END IF;
  RETURN convert_to(s, 'UTF8');
END $$;

-- Oracle's wm_concat over numbers (orafce only has wm_concat(text)).
CREATE OR REPLACE FUNCTION public.wm_concat_num(acc text, v numeric) RETURNS text LANGUAGE sql IMMUTABLE AS
$$ SELECT CASE WHEN v IS NULL THEN acc WHEN acc IS NULL THEN v::text ELSE acc || ',' || v::text END $$;
CREATE AGGREGATE public.wm_concat(numeric) (SFUNC = public.wm_concat_num, STYPE = text);

-- Box tables share one id sequence, so t_cargo.packing_list_id never names two boxes.
CREATE SEQUENCE seq_box;

CREATE TABLE t_country (id bigserial PRIMARY KEY, code varchar(20), cname varchar(200), ename varchar(200),
  create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_organization (id bigserial PRIMARY KEY, name varchar(200), alias varchar(200), type varchar(50), address varchar(500),
  contact varchar(100), phone varchar(100), status varchar(50) DEFAULT '1', memo varchar(1000),
  create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_role (id bigserial PRIMARY KEY, name varchar(200), description varchar(1000), permission varchar(4000), status integer DEFAULT 1,
  create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_user (id bigserial PRIMARY KEY, account varchar(100) UNIQUE NOT NULL, password varchar(64) NOT NULL, name varchar(200),
  role_id bigint, organization_id bigint, email varchar(200), phone varchar(100), status integer DEFAULT 1,
  create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_label (id bigserial PRIMARY KEY, name varchar(200), type varchar(50), template_file text, template_config text, orderby_clause varchar(500),
  create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_tracking_config (id bigserial PRIMARY KEY, code varchar(50), name varchar(500), alias varchar(500), track_status integer, status integer, memo varchar(1000),
  create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_tracking_item (id bigserial PRIMARY KEY, order_id bigint, source varchar(50), time timestamp, location varchar(500), info varchar(1000),
  local_info varchar(1000), standard_info varchar(1000), standard_location varchar(500), status integer, memo varchar(1000),
  create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_tracking_log (id bigserial PRIMARY KEY, order_id bigint, waybill_num varchar(100), request_time timestamp DEFAULT now(), result varchar(50), response text,
  create_user varchar(100), create_date timestamp DEFAULT now());
CREATE TABLE t_warehouse (id bigserial PRIMARY KEY, code varchar(50), name varchar(200), country varchar(100), state varchar(100), city varchar(100),
  address varchar(500), zip_code varchar(50), contact_person varchar(100), contact_phone varchar(100), status integer, memo varchar(1000),
  create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_amazon_warehouse (LIKE t_warehouse INCLUDING DEFAULTS);
ALTER TABLE t_amazon_warehouse ADD PRIMARY KEY (id);
CREATE SEQUENCE t_amazon_warehouse_id_seq OWNED BY t_amazon_warehouse.id;
ALTER TABLE t_amazon_warehouse ALTER id SET DEFAULT nextval('t_amazon_warehouse_id_seq');
CREATE TABLE t_config (id bigserial PRIMARY KEY, key varchar(200) UNIQUE NOT NULL, value text,
  create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_currency (id bigserial PRIMARY KEY, code varchar(20), name varchar(100) UNIQUE, exchange_rate numeric(18,6),
  create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_client (id bigserial PRIMARY KEY, name varchar(200), mobile_phone varchar(100), email varchar(200), manager_name varchar(100),
  service_user_name varchar(100), pickup_user_name varchar(100), source varchar(100), type varchar(50), settlement_mode varchar(50), settler_name varchar(100),
  country varchar(100), province varchar(100), city varchar(100), address varchar(500), postcode varchar(50), qq varchar(50), wechat varchar(100),
  msn varchar(100), skype varchar(100), telephone varchar(100), fax varchar(100), sender_name varchar(100), sender_country varchar(100),
  sender_province varchar(100), sender_city varchar(100), sender_address varchar(500), sender_postcode varchar(50), sender_sms varchar(100),
  sender_phone varchar(100), feature varchar(1000), credit_status integer, credit_limit numeric(18,2), paydays integer, invoice_print integer,
  invoice_type integer, invoice_title varchar(200), taxpayer_num varchar(100), taxpayer_name varchar(200), taxpayer_phone varchar(100),
  business_license varchar(100), legal_person varchar(100), legao_person_id varchar(100), ceo_name varchar(100), bank_name varchar(200),
  bank_account varchar(100), status integer DEFAULT 1, memo varchar(1000), auth_id bigint,
  create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_client_payment (id bigserial PRIMARY KEY, client_id bigint, auto_pay integer, pay_account varchar(200),
  create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_product_channel (id bigserial PRIMARY KEY, code varchar(50), name varchar(200), type varchar(50), status integer DEFAULT 1,
  create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_order (id bigserial PRIMARY KEY, waybill_num varchar(100), tracking_num varchar(100), client_id bigint, express_model_code varchar(50),
  status integer DEFAULT 1, des varchar(100), total_amount numeric(18,2), weight numeric(18,3), actual_weight numeric(18,3),
  static_cost numeric(18,2), customs_fees numeric(18,2), delivery_cost numeric(18,2), delivery_charges numeric(18,2), packaging_cost numeric(18,2),
  inspection_fee numeric(18,2), remote_place numeric(18,2), other_fees numeric(18,2), cost_of_insurance numeric(18,2),
  weight_confirm_user varchar(100), weight_confirm_date timestamp, clearance_confirm_user varchar(100), clearance_confirm_date timestamp, memo varchar(1000),
  create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_packing_list (id bigint PRIMARY KEY DEFAULT nextval('seq_box'), order_id bigint, packing_no varchar(100), weight numeric(18,3),
  length numeric(18,2), width numeric(18,2), height numeric(18,2), actual_weight numeric(18,3), actual_length numeric(18,2),
  actual_width numeric(18,2), actual_height numeric(18,2), status integer DEFAULT 1,
  create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_packing_list_pre (id bigint PRIMARY KEY DEFAULT nextval('seq_box'), order_id bigint, packing_no varchar(100), weight numeric(18,3),
  length numeric(18,2), width numeric(18,2), height numeric(18,2), status integer DEFAULT 1,
  create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_real_packing_list (id bigint PRIMARY KEY DEFAULT nextval('seq_box'), order_id bigint, packing_no varchar(100), weight numeric(18,3),
  length numeric(18,2), width numeric(18,2), height numeric(18,2), status integer DEFAULT 1,
  create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_cargo (id bigserial PRIMARY KEY, packing_list_id bigint, sku varchar(100), name varchar(500), quantity integer, actual_quantity integer,
  weight numeric(18,3), create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_good (id bigserial PRIMARY KEY, sku varchar(100) UNIQUE, name varchar(500), weight numeric(18,3),
  create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_pickup (id bigserial PRIMARY KEY, pickup_date timestamp, client_id bigint, pieces integer, weight numeric(18,3), volume numeric(18,3),
  province varchar(100), city varchar(100), address varchar(500), contact varchar(100), phone varchar(100), pickup_name varchar(100),
  pickup_phone varchar(100), license_plate varchar(50), status integer, memo varchar(1000),
  create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_service_provider (id bigserial PRIMARY KEY, name varchar(200), address varchar(500), contact varchar(100), phone varchar(100),
  account varchar(100), password varchar(100), website varchar(500), cooperation_status varchar(50), discount numeric(18,4), type integer,
  status integer DEFAULT 1, memo varchar(1000),
  create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_service_provider_transaction (id bigserial PRIMARY KEY, service_provider_id bigint, amount numeric(18,2), reference_no varchar(100),
  system_account varchar(100), other_account varchar(100), transfer_date timestamp, memo varchar(1000),
  create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_service_provider_refund (id bigserial PRIMARY KEY, service_provider_id bigint, amount numeric(18,2), refund_amount numeric(18,2), memo varchar(1000),
  create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_service_provider_bill (id bigserial PRIMARY KEY, service_provider_id bigint, bill_no varchar(100), amount numeric(18,2), memo varchar(1000),
  create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_service_provider_bill_item (id bigserial PRIMARY KEY, bill_id bigint, order_id bigint, service_provider_amount numeric(18,2),
  create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_service_provider_payment (id bigserial PRIMARY KEY, service_provider_id bigint, amount numeric(18,2), memo varchar(1000),
  create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_service_provider_pay_item (id bigserial PRIMARY KEY, payment_id bigint, bill_item_id bigint, amount numeric(18,2), payment_amount numeric(18,2),
  create_user varchar(100), create_date timestamp DEFAULT now(), modify_user varchar(100), modify_date timestamp);
CREATE TABLE t_report_dictionary (id bigserial PRIMARY KEY, name varchar(200), memo varchar(1000),
  create_user varchar(100), create_date timestamp DEFAULT now());

-- Seed ----------------------------------------------------------------------------------------------
INSERT INTO t_role (name, description, permission, status, create_user) VALUES ('管理员', '拥有全部权限',
 'AddCountry,AddCustomer,AddFee,AddOrganization,AddPickup,AddRole,AddSupplierList,AddTracking,AddTrackingConfig,AddWarehouse,DeleteCountry,DeleteOrganization,DeleteRole,DeleteTracking,DeleteTrackingConfig,UpdateCountry,UpdateCustomer,UpdateOrganization,UpdatePassword,UpdatePickup,UpdateRole,UpdateRolePer,UpdateSupplierList,UpdateSystemSetting,UpdateTracking,UpdateTrackingConfig,UpdateWarehouse',
 1, 'admin');
INSERT INTO t_user (account, password, name, role_id, status, create_user)
  VALUES ('admin', 'e10adc3949ba59abbe56e057f20f883e', '管理员', (SELECT id FROM t_role ORDER BY id LIMIT 1), 1, 'admin');
-- t_config keys: the texts of Lang.Config.Key.1..4 in src/Resources/Locales/zh-CN.xaml, and currency.local (ExchangeRateSettingPageViewModel).
INSERT INTO t_config (key, value, create_user) VALUES
 ('订单费用类型', '运费,燃油附加费,报关费,清关费,派送费,包装费,查验费,偏远费,其他费用,保险费', 'admin'),
 ('订单成本类型', '头程成本,清关成本,派送成本,其他成本', 'admin'),
 ('自动发送邮件', '0', 'admin'),
 ('自动添加轨迹', '[]', 'admin'),
 ('currency.local', 'CNY', 'admin');
INSERT INTO t_currency (code, name, exchange_rate, create_user) VALUES ('CNY', 'CNY', 1, 'admin'), ('USD', 'USD', 7.1, 'admin'), ('EUR', 'EUR', 7.8, 'admin');
